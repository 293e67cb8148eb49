/*
 * Runs work items of type T, capping how many run at once and queuing the rest. Push starts an
 * item when the running map holds fewer entries than DegreeOfParallelism, marking it processing
 * and handing InternalExecute to ThreadsManager; otherwise it parks the item in a pending map.
 * Remove cancels a running item, frees its slot and promotes one pending item through Push. Both
 * maps key the data ID to its owning ProcessingFile and share one per-instance lock; a finished
 * run keeps its slot until Remove is called.
 */
using TORMENEX.Common;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.Model.Multithreading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TORMENEX.Model.DomainModels.Abstract
{
    public abstract class ProcessingProvider
    {
        /// <summary>
        /// Read on every Push, so it must be assigned before the first Push, and a new value takes
        /// effect at once.
        /// </summary>
        public static Func<int> DegreeOfParallelismResolver;

        /// <summary>
        /// Shared by every provider of every T, since it lives on the non-generic base; it counts
        /// runs currently inside InternalExecute.
        /// </summary>
        public static int TotalProcessingDatas { get; protected set; }

        protected ProcessingProvider()
        {
        }

        protected static object totalProcessingDatasLocker = new object();
    }

    public abstract class ProcessingProvider<T> : ProcessingProvider where T : VideoFileProcessingData
    {
        /// <summary>
        /// Finds each running item in its file by matching the key to the data ID; no match, or an
        /// item of another type, gives null in the array.
        /// </summary>
        public T[] ProcessingDatas { get { lock (locker) { return processingDatas.Select(pair => pair.Value.ProcessingDatas.Where(p => p.ID == pair.Key).FirstOrDefault() as T).ToArray(); } } }
        public TORMENEX.Model.DomainModels.ProcessingFileParts.ProcessingFile[] ProcessingFiles { get { lock (locker) { return processingDatas.Values.ToArray(); } } }
        public int DegreeOfParallelism { get { return DegreeOfParallelismResolver(); } }
        
        private object locker = new object();
        /// <summary>
        /// Running entries: data ID to file. Push compares its count with the limit.
        /// </summary>
        private Dictionary<string, TORMENEX.Model.DomainModels.ProcessingFileParts.ProcessingFile> processingDatas = new Dictionary<string, TORMENEX.Model.DomainModels.ProcessingFileParts.ProcessingFile>();
        /// <summary>
        /// Waiting entries, filled only when the running map is full and drained one at a time by
        /// Remove.
        /// </summary>
        private Dictionary<string, TORMENEX.Model.DomainModels.ProcessingFileParts.ProcessingFile> pendingProcessingDatas = new Dictionary<string, TORMENEX.Model.DomainModels.ProcessingFileParts.ProcessingFile>();

        private TaskScheduler taskScheduler;

        public ProcessingProvider()
        {
            taskScheduler = TaskScheduler.Default;
        }

        public virtual void FillProcessingData(TORMENEX.Model.DomainModels.ProcessingFileParts.ProcessingFile processingFile, T processingData)
        {
        }

        public Func<TORMENEX.Model.DomainModels.ProcessingFileParts.ProcessingFile, bool> BeforeExecute { get; set; }

        public virtual void Push(TORMENEX.Model.DomainModels.ProcessingFileParts.ProcessingFile processingFile, T processingData)
        {
            lock (locker)
            {
                // An ID that is already waiting is ignored, so repeated pushes do not queue it
                // twice.
                if (pendingProcessingDatas.Count > 0 && pendingProcessingDatas.ContainsKey(processingData.ID))
                    return;

                // Example: with a limit of 2 and two running entries, a third push goes to the
                // pending map.
                if (processingDatas.Count < DegreeOfParallelism)
                {
                    // With a free slot, data already Started or Completed is dropped without
                    // queuing; Paused, Stopped, Faulted or never-run data is started.
                    if (processingData.Status != ProcessingStatus.Started && processingData.Status != ProcessingStatus.Completed)
                    {                        
                        // Clears an entry for the same ID left by an earlier run, since Add throws
                        // on a duplicate key.
                        if (processingDatas.ContainsKey(processingData.ID))
                            processingDatas.Remove(processingData.ID);
                        
                        processingDatas.Add(processingData.ID, processingFile);
                        
                        // The IsProcessing setter records the start or resume time and creates a
                        // fresh cancellation source before the run reads its token.
                        processingData.IsProcessing = true;

                        ThreadsManager.StartNewTaskAsThread(() => InternalExecute(processingFile, processingData), CancellationToken.None, taskScheduler);                        
                    }                    
                }
                else
                {
                    pendingProcessingDatas.Add(processingData.ID, processingFile);                    
                }
            }
        }
                
        /// <summary>
        /// Returns true only when a running entry was removed; an ID found only in the pending map
        /// is dropped and false is returned.
        /// </summary>
        public bool Remove(string processingDataID)
        {
            var result = false;

            lock (locker)
            {
                if (processingDatas.ContainsKey(processingDataID))
                {
                    var processingData = GetProcessingDataByProcessingDataID(processingDataID);
                    // Signals the run through its token; IsProcessing is cleared later in
                    // InternalExecute's finally block.
                    processingData.CancellationTokenSource.Cancel();
                    processingDatas.Remove(processingDataID);
                    result = true;

                    // push to execution one pending task
                    if (pendingProcessingDatas.Count > 0)
                    {
                        // Promotes whichever pending entry the dictionary enumerates first, which
                        // need not be the oldest.
                        var firstPair = pendingProcessingDatas.First();
                        var pendingFile = firstPair.Value;
                        var pendingData = firstPair.Value.ProcessingDatas.Where(p => p.ID == firstPair.Key).FirstOrDefault() as T;
                        // Must come before Push, whose pending-duplicate guard would otherwise
                        // return without starting the item; re-entering the lock on the same
                        // thread is allowed.
                        pendingProcessingDatas.Remove(firstPair.Key);
                        Push(pendingFile, pendingData);
                    }
                }
                else if (pendingProcessingDatas.Count > 0 && pendingProcessingDatas.ContainsKey(processingDataID))
                {
                    pendingProcessingDatas.Remove(processingDataID);
                }
            }

            return result;
        }

        public bool RemoveFromPendingQueue(string processingDataID)
        {
            var result = false;

            lock (locker)
            {
                if (pendingProcessingDatas.ContainsKey(processingDataID))
                {
                    pendingProcessingDatas.Remove(processingDataID);
                    result = true;
                }
            }

            return result;
        }
        
        public void ClearPendingQueue()
        {
            lock (locker)
            {
                if (pendingProcessingDatas.Count > 0)
                {
                    pendingProcessingDatas.Clear();                    
                }
            }
        }

        public TORMENEX.Model.DomainModels.ProcessingFileParts.ProcessingFile GetProcessingFileByProcessingDataID(string processingDataID)
        {
            TORMENEX.Model.DomainModels.ProcessingFileParts.ProcessingFile processingFile = null;
            if (processingDatas.ContainsKey(processingDataID))
                processingFile = processingDatas[processingDataID];
            return processingFile;
        }

        public T GetProcessingDataByProcessingDataID(string processingDataID)
        {
            // The indexer throws KeyNotFoundException if the ID is not running; no lock is taken
            // here, and Remove calls this inside one.
            var processingFile = processingDatas[processingDataID];
            if (processingFile != null)
                return processingFile.ProcessingDatas.Where(p => p.ID == processingDataID).FirstOrDefault() as T;

            return null;
        }

        private void CheckDegreeOfParallelism()
        {
            if (DegreeOfParallelism < 1)
            {
                throw new Exception("wrong degree of parallelism");
            }
        }

        protected abstract void Execute(TORMENEX.Model.DomainModels.ProcessingFileParts.ProcessingFile processingFile, T processingData);

        private void InternalExecute(TORMENEX.Model.DomainModels.ProcessingFileParts.ProcessingFile processingFile, T processingData)
        {
            // An item removed before its run began exits here; clearing IsProcessing stops its
            // clock and records a stop time.
            if (processingData.CancellationTokenSource.Token.IsCancellationRequested)
            {
                lock (locker)
                    processingData.IsProcessing = false;
                return;
            }

            try
            {
                lock (ProcessingProvider.totalProcessingDatasLocker)
                    ProcessingProvider.TotalProcessingDatas += 1;

                // Checks again in case Remove cancelled the run after the first check.
                processingData.ThrowIfProcessingIsStopped();
                Execute(processingFile, processingData);
            }
            catch (TaskCanceledException ex)
            {
                // Cancellation leaves Error unset, so after the finally block the item reads
                // Stopped, or Completed if ProcessedSize reached Size.
                Log.Debug("task canceled");
            }
            catch (OperationCanceledException ex)
            {
                Log.Debug("task operation canceled");
            }
            catch (Exception ex)
            {
                // Any other failure is kept in Error, which makes Status report Faulted.
                processingData.Error = ex.Message;
                Log.Error(ex);
            }
            finally
            {
                lock (locker)
                {
                    // This stops the clock but leaves the entry in the running map.
                    processingData.IsProcessing = false;
                }

                lock (ProcessingProvider.totalProcessingDatasLocker)
                    ProcessingProvider.TotalProcessingDatas -= 1;
            }
        }
    }
}
