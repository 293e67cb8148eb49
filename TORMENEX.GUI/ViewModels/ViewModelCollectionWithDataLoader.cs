/*
 * Fills the collection from a loader delegate run through a TrembleTask, which AsyncLoad starts
 * with Start and Load with SyncStart. The begin step sets IsLoading, calls the loader with
 * DataLoaderFilter and the token, and turns a null result into an empty array. The end step
 * replaces the items through ClearAndFill under a lock and clears IsLoading in ClearAndFill's
 * callback. While the loader runs, a TrembleDelayer is started with the collection as its state
 * and cancelled afterwards; its callback clears that collection under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using TORMENEX.Common;
using TORMENEX.Common.Tremble;

namespace TORMENEX.GUI.ViewModels
{
    public class ViewModelCollectionWithDataLoader : ViewModelCollection, IDisposable
    {
        public string DataLoaderFilter { get; set; }

        public ViewModelCollectionWithDataLoader(Func <string, CancellationToken, IEnumerable<ViewModelCollectionItem>> dataLoader)
        {
            this.dataLoader = dataLoader;

            // The begin and end steps of the task are wired here, and the delayer's callback
            // clears the collection.
            trembleTask = new TrembleTask(TrembleTaskBeginExecute, TrembleTaskEndExecute, 1200);
            delayedCleanerForHintListViewModel = new TrembleDelayer(delayedCleanerForHintListViewModel_OnExecute);
        }

        protected virtual void   Dispose          (bool isDisposing) 
        {
            // Both members are disposed whatever isDisposing holds.
            trembleTask                     .Dispose();
            delayedCleanerForHintListViewModel.Dispose();
        }
        public    void   Dispose          ()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        public    void   AsyncLoad        ()
        {
            trembleTask.Start();
        }
        public    void   Cancel           ()
        {
            trembleTask.Cancel();
            // IsLoading is cleared here, apart from the path through ClearAndFill's callback.
            SetIsLoading(false);
        }

        public    void   Load             ()
        {
            trembleTask.SyncStart();
        }

        protected virtual object TrembleTaskBeginExecute(CancellationToken cancellationToken, object parameters)
        {
            cancellationToken.ThrowIfCancellationRequested();
           
            return InternalBeginExecute(cancellationToken);
        }
        protected virtual void TrembleTaskEndExecute  (TrembleTask task, CancellationToken cancellationToken)
        {
            // A result of another type reads as null, and ClearAndFill treats null as no items.
            IEnumerable<ViewModelCollectionItem> result = task.Result as IEnumerable<ViewModelCollectionItem>;

            cancellationToken.ThrowIfCancellationRequested();

            lock (dataAccessLocker)
            {
                // Checked again after the lock is taken, so a cancellation that arrives while
                // waiting on the delayer's clear skips the refill.
                cancellationToken.ThrowIfCancellationRequested();

                ClearAndFill(result, delegate(ViewModelCollection collectionViewModel)
                {
                    // Runs after the Reset notification, so IsLoading turns false only once
                    // listeners have the new items.
                    collectionViewModel.SetIsLoading(false);
                });
            }
        }

        private void     delayedCleanerForHintListViewModel_OnExecute(object state, CancellationToken cancellationToken)
        {
            lock (dataAccessLocker)
            {
                // The shared lock keeps this clear from overlapping a refill.
                cancellationToken.ThrowIfCancellationRequested();

                (state as ViewModelCollection).Clear();
            }
        }

        private IEnumerable<ViewModelCollectionItem> InternalBeginExecute(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // IsLoading is set before the delayer starts, and the catch below undoes it if the
            // load fails.
            SetIsLoading(true);
            delayedCleanerForHintListViewModel.Start(this);

            IEnumerable<ViewModelCollectionItem> result = null;

            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                result = dataLoader(DataLoaderFilter, cancellationToken);
                
                if (result == null)
                {
                    result = new ViewModelCollectionItem[] { };
                }
            }
            catch
            {
                // A failed or cancelled load fills nothing, so it ends the loading here.
                SetIsLoading(false);
                throw;
            }
            finally
            {
                // Runs on both a normal return and a throw, so the delayer is cancelled whenever
                // the loader ends.
                delayedCleanerForHintListViewModel.Cancel();
            }

            return result;
        }

        private TrembleDelayer                                delayedCleanerForHintListViewModel;
        private TrembleTask                                   trembleTask;
        private Func<string, CancellationToken, IEnumerable<ViewModelCollectionItem>> dataLoader;
        private object                                        dataAccessLocker = new object();
    }
}
