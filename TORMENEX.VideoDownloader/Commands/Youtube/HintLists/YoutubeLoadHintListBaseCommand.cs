/*
 * Builds the drop-down hint list for a search text box on a background task.
 * TrembleTaskBeginExecute reads the box's text and pulls hints for it until the first hint whose
 * search item does not start with that text. It sorts the resulting view models and wraps them in
 * a ViewModelCollection. TrembleTaskEndExecute then copies that result, or the own hints of a
 * derived command's list result, into HintListViewModels, and schedules a delayed pass that clears
 * each item's Model. Both the end step and the cleaner hold a lock on HintListViewModels, so their
 * work on that collection does not overlap.
 */
using TORMENEX.Common.Tremble;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.BLL.Youtube;
using TORMENEX.VideoDownloader.Commands.Youtube.Abstract;
using TORMENEX.VideoDownloader.Common;
using TORMENEX.VideoDownloader.Common.Providers;
using TORMENEX.VideoDownloader.Common.Providers.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TORMENEX.VideoDownloader.Commands.Youtube.HintLists
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Common.ExceptionHandling;
    using TORMENEX.VideoDownloader.GUI;
    using TORMENEX.VideoDownloader.Model.DomainModels.Channel;
    using TORMENEX.VideoDownloader.ViewModels.Youtube;

    public partial class YoutubeLoadHintListBaseCommand : BaseYoutubeCommand, IAsyncCommand
    {
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute()
        {
        }

        public override void Cancel()
        {

        }

        public void SyncExecute()
        {
            this.viewModel.Execution.Execute();
        }

        /// <summary>
        /// Background half of the task. Without a LoadingDialog it returns null, and the end step
        /// then only clears the list.
        /// </summary>
        protected virtual object TrembleTaskBeginExecute(CancellationToken cancellationToken,
             object parameters)
        {
            if (this.LoadingDialog == null)
            {
                return null;
            }

            // InternalBeginExecute is an iterator, so none of its body runs here. Reading the
            // text, fetching hints and the prefix test all happen only when something enumerates
            // the sequence.
            var collectionViewModel =
                 this.InternalBeginExecute(cancellationToken);

            if (collectionViewModel != null)
            {
                this.SortResults(collectionViewModel);
                return new ViewModelCollection(
                        this.viewModel,
                        collectionViewModel);
            }

            return null;
        }

        /// <summary>
        /// The hints of a channel or watch hint command's result, a list that holds its own hints
        /// first; null while there is no such result.
        /// </summary>
        protected ViewModelCollection OwnHints(object result)
        {
            // Index 0 holds the command's own hints; index 1, the paired list, is ignored here. An
            // empty list or an index-0 item of another type makes this throw.
            var results = result as List<object>;

            return results == null ? null :
                new ViewModelCollection(this.viewModel, (IEnumerable<ViewModelCollectionItem>)results[0]);
        }

        /// <summary>
        /// Runs when the background task has finished. The list is cleared first, so a null result
        /// leaves it empty. A ViewModelCollection from the base step is used as it is; a
        /// List&lt;object&gt; from a derived step contributes its index-0 hints.
        /// </summary>
        protected virtual void TrembleTaskEndExecute(TrembleTask task,
             CancellationToken cancellationToken)
        {
            lock (this.HintListViewModels)
            {
                this.HintListViewModels.Collection.Clear();

                if (task.Result != null)
                {
                    // Locking the result keeps other code that locks the same object from changing
                    // it while its items are copied.
                    lock (task.Result)
                    {
                        var collectionViewModel =
                               task.Result as ViewModelCollection ?? this.OwnHints(task.Result);

                        if (collectionViewModel != null)
                        {
                            foreach (var viewModel in collectionViewModel)
                            {
                                this.HintListViewModels.Collection.Add(viewModel);
                            }
                        }
                    }
                }
            }

            // Schedules the cleaner with After(100), keyed by the runtime type name so each
            // derived command gets its own entry, and passes ERROR_STOP_BACKGROUND_DATA_LOADING.
            DelayedTaskMechanism
                .Do(this.delayedCleanerForHintListViewModel_OnExecute)
                .After(100)
                .EmptyOrTaskIndefiniteOrLimit(
                    this.GetType().ToString(),
                    this.delayedCleanerForHintListViewModel_OnExecute,
                    CommonErrorHandlingProvider.ERROR_STOP_BACKGROUND_DATA_LOADING,
                    null);
        }

        /// <summary>
        /// Sets Model to null on each hint item in the list. A cancellation request stops it part
        /// way, and items after that point keep their models.
        /// </summary>
        private void delayedCleanerForHintListViewModel_OnExecute(object state, CancellationToken cancellationToken)
        {
            lock (this.HintListViewModels)
            {
                var collection = this.HintListViewModels.Collection;

                if (collection != null)
                {
                    for (int i = 0; i < collection.Count; ++i)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }

                        collection[i].Model = null;
                    }
                }
            }
        }
        
        /// <summary>
        /// Lazy sequence of hint view models for the current text. Each hint is passed with its
        /// running index to DataPresenterProvider.Present before it is tested, including the hint
        /// that ends the sequence.
        /// </summary>
        private IEnumerable<ViewModelCollectionItem>
          InternalBeginExecute(CancellationToken cancellationToken)
        {
            var text = this.ControlBaseTextBox.Text;
            var textLength = text.Length;

            var hintCount = 0;

            foreach (var domainModel
                     in this.GetHints(text, cancellationToken))
            {
                DataPresenterProvider.Present(hintCount++, domainModel);

                // This asks whether SearchItem starts with the typed text, ignoring case,
                // searching only its first min(text length, item length) characters. Example: text
                // "abc" and item "ab" searches "abc" within "ab", gets -1, and ends the sequence,
                // so later hints are dropped even if they match. Empty text always gives 0 and
                // passes.
                if (domainModel.SearchItem.IndexOf(text, 0, Math.Min(textLength, domainModel.SearchItem.Length),
                    StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    yield break;
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    yield break;
                }

                // A hint for which CreateViewModel returns null is skipped without ending the
                // sequence.
                var viewModel =
                  this.CreateViewModel(domainModel);

                if (viewModel != null)
                {
                    yield return viewModel;
                }
            }
        }
    }
}
