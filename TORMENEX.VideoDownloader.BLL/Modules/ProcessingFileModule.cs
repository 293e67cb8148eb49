/*
 * Drives each ProcessingFile through its download, merge and encode stages, each run by its own
 * ProcessingProvider. Load or Start pushes a file's active stage data to the matching provider. On
 * every progress pass the three providers are polled, data that stopped processing is taken out
 * and stored, and the file's next stage is pushed. Changes gather in a ProgressBag and go to
 * ProgressDataCallback together with item counts and the longest remaining time. Every operation
 * that touches the providers, storage or the count takes processingItemsLocker; the lock is
 * reentrant, so methods that hold it call each other freely.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORMENEX.DAL.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Common;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;
using TORMENEX.Model.DomainModels;
using TORMENEX.Model.Media.DomainModels.EncodeParts;
using System.IO;
using System.Diagnostics;

namespace TORMENEX.VideoDownloader.BLL.Modules
{
    #region Public Classes
    
    public class ProcessingFileModule
    {
        #region Private Fields

        private IDataStorage dataStorage;

        /// <summary>
        /// Collects the stage data changed during one progress pass; it is cleared at the start of
        /// the pass and emptied by PopChangedItems at its end.
        /// </summary>
        private ProgressBag<VideoFileProcessingData> progressBag = new ProgressBag<VideoFileProcessingData>();
        private object processingItemsLocker = new object();
        /// <summary>
        /// Counts the files known to this module: Load resets and recounts it, each new file that
        /// SaveOrUpdate creates raises it, and Remove lowers it.
        /// </summary>
        private int loadedProcessingFilesCount;

        #endregion
        #region Public Events

        /// <summary>
        /// Consulted through downloaderProviderBeforeExecute before a download runs; with no
        /// handler the answer is true.
        /// </summary>
        public Func<ProcessingFile, bool> CheckingFileExisting;
        /// <summary>
        /// Raised with the result of a progress pass; PrepareProgressData does nothing while no one
        /// subscribes.
        /// </summary>
        public event Action<ProcessingFileProgressData> ProgressDataCallback;

        #endregion
        #region Private Properties

        private ProcessingProvider<DownloadData> downloaderProvider { get; set; }

        private ProcessingProvider<MergeData> mergerProvider { get; set; }

        private ProcessingProvider<EncodeData> encoderProvider { get; set; }

        #endregion    
        #region Public Properties

        public int LoadedItemsCount
        {
            get
            {
                lock (processingItemsLocker)
                {
                    return loadedProcessingFilesCount;
                }
            }
        }

        public int ProcessingItemsCount
        {
            get
            {
                lock (processingItemsLocker)
                {
                    // Sums the stage data the three providers now hold; data that stopped
                    // processing drops out only when a progress pass removes it.
                    return (downloaderProvider.ProcessingDatas.Length + mergerProvider.ProcessingDatas.Length + encoderProvider.ProcessingDatas.Length);
                }
            }
        }

        #endregion
        #region Construction

        public ProcessingFileModule(IDataStorage dataStorage, ProcessingProvider<DownloadData> downloader, ProcessingProvider<MergeData> merger, 
                                    ProcessingProvider<EncodeData> encoder)
        {
            this.dataStorage = dataStorage;
            this.downloaderProvider = downloader;
            this.mergerProvider = merger;
            this.encoderProvider = encoder;

            // Lets the download provider ask CheckingFileExisting before it runs a file.
            downloaderProvider.BeforeExecute = downloaderProviderBeforeExecute;
        }
        
        #endregion
        #region Public Methods

        /// <summary>
        /// Passing true forces the callback even when no item changed, as after Stop or Remove, so
        /// the counts are refreshed.
        /// </summary>
        public void PrepareProgressData(bool forceCallingOfCallback)
        {
            if (ProgressDataCallback == null)
            {
                return;
            }
            PrepareProgressBarStateSync(forceCallingOfCallback);
        }

        /// <summary>
        /// Reads the files whose description equals filter and pushes the ones due to run; the
        /// returned list holds every file read, whether pushed or not.
        /// </summary>
        public IEnumerable<ProcessingFile> Load(string filter)
        {
            List<ProcessingFile> processingFiles = new List<ProcessingFile>();
            lock (processingItemsLocker)
            {
                loadedProcessingFilesCount = 0;
                if (filter == null) 
                    filter = string.Empty;
                // Single quotes are doubled, so the filter it's is matched as 'it''s'; a null
                // filter becomes the empty string.
                var storedProcessingFiles = dataStorage.Read<ProcessingFile>(string.Format("description = '{0}'", filter.Replace("'", "''")));
                try
                {
                    foreach (var processingFile in storedProcessingFiles)
                    {
                        var currentData = processingFile.GetActiveProcessingData();
                        loadedProcessingFilesCount++;
                        processingFiles.Add(processingFile);

                        // Trace: a file with no status is pushed unless ShouldStartImmediately is
                        // false; a file with a status is pushed only if CanStart holds and the
                        // status is not Stopped.
                        if (currentData.Status.HasValue || (processingFile.ShouldStartImmediately == false))
                        {
                            if (currentData.Status == null || !processingFile.CanStart() || 
                                currentData.Status == ProcessingStatus.Stopped)
                            {
                                continue;
                            }
                        }

                        UnsafePushToProcessingProvider(processingFile);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and rethrown; files pushed before the failure stay in
                    // their providers and stay in the count.
                    Log.Error(ex);
                    throw;
                }
            }
            return processingFiles;
        }

        public ProcessingFile FindByIDInDataStorage(string processingFileID)
        {
            lock (processingItemsLocker)
            {
                // Returns null when no stored file has that id.
                return dataStorage.Read<ProcessingFile>(string.Format("id = {0}", processingFileID)).FirstOrDefault();
            }
        }

        public bool IsProcessingFileCompleted(string processingFileID)
        {
            lock (processingItemsLocker)
            {
                // A finished file has left the providers, so storage is asked next.
                var processingFile = FindByIDInProviders(processingFileID) ?? FindByIDInDataStorage(processingFileID);
                return processingFile != null && processingFile.IsCompleted();
            }
        }

        public string SaveOrUpdate(ProcessingFile processingFile)
        {
            lock (processingItemsLocker)
            {
                // An empty ID marks a file not yet stored: Create assigns the ID and the file
                // joins the count. Otherwise the stored row is updated.
                if (ObjectID.IsEmpty(processingFile.ID))
                {
                    processingFile.ID = dataStorage.Create<ProcessingFile>(processingFile);
                    loadedProcessingFilesCount++;
                }
                else
                    dataStorage.Update<ProcessingFile>(processingFile);
                return processingFile.ID;
            }
        }

        /// <summary>
        /// An ID found in a provider is stopped, and each of its stage data is removed from that
        /// stage's provider; an ID found only in storage is dequeued. Either way the row is
        /// deleted, the count is lowered and the file's data is dropped from the progress bag. An
        /// ID found nowhere changes nothing.
        /// </summary>
        public void Remove(params string[] processingFileIDs)
        {  
            lock (processingItemsLocker)
            {
                foreach (var processingFileID in processingFileIDs)
                {
                    var processingFile = FindByIDInProviders(processingFileID);
                    if (processingFile != null)
                    {
                        StopProcessingFile(processingFile);

                        foreach (var processingData in processingFile.ProcessingDatas)
                        {
                            if (processingData.Stage == ProcessingFileStage.Download)
                                downloaderProvider.Remove(processingData.ID);
                            else if (processingData.Stage == ProcessingFileStage.Merge)
                                mergerProvider.Remove(processingData.ID);
                            else if (processingData.Stage == ProcessingFileStage.Encode)
                                encoderProvider.Remove(processingData.ID);
                        }
                    }
                    else
                    {
                        processingFile = FindByIDInDataStorage(processingFileID);
                        // A queued file is listed by no provider, but is taken from its queue.
                        StopProcessingFile(processingFile);
                    }

                    if (processingFile != null)
                    {
                        dataStorage.Delete<ProcessingFile>(processingFileID);
                        loadedProcessingFilesCount--;
                        foreach (var processingData in processingFile.ProcessingDatas)
                            progressBag.Remove(processingData);
                    }
                }
            }
            // The callback is forced so listeners see the lower total even when no item changed.
            PrepareProgressData(true);
        }

        /// <summary>
        /// Returns true if at least one file could start and was pushed. Providers are searched
        /// before storage, so a file they hold is used in the state they have it.
        /// </summary>
        public bool Start(params string[] processingFileIDs)
        {
            var result = false;
            lock (processingItemsLocker)
            {
                foreach (var processingFileID in processingFileIDs)
                {
                    var processingFile = FindByIDInProviders(processingFileID);
                    if (processingFile == null)
                    {
                        processingFile = FindByIDInDataStorage(processingFileID);
                    }

                    if (processingFile != null && processingFile.CanStart())
                    {
                        result = true;
                        UnsafePushToProcessingProvider(processingFile);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A running file is stopped; a queued file, which no provider lists, is found in storage
        /// and taken from its queue.
        /// </summary>
        public void Stop(params string[] processingFileIDs)
        {
            lock (processingItemsLocker)
            {
                foreach (var processingFileID in processingFileIDs)
                {
                    var processingFile = FindByIDInProviders(processingFileID) ?? FindByIDInDataStorage(processingFileID);
                    if (processingFile != null)
                    {
                        StopProcessingFile(processingFile);
                    }
                }
            }
            PrepareProgressData(true);
        }

        public void StopAll()
        {
            lock (processingItemsLocker)
            {
                // Emptying the pending queues first leaves only the files the providers list;
                // ToList copies each list before StopProcessingFile runs on it.
                downloaderProvider.ClearPendingQueue();
                mergerProvider.ClearPendingQueue();
                encoderProvider.ClearPendingQueue();

                downloaderProvider.ProcessingFiles.ToList().ForEach(pf => StopProcessingFile(pf));
                mergerProvider.ProcessingFiles.ToList().ForEach(pf => StopProcessingFile(pf));
                encoderProvider.ProcessingFiles.ToList().ForEach(pf => StopProcessingFile(pf));
            }
            PrepareProgressData(true);
        }

        /// <summary>
        /// Opens the active stage's target file with the shell; any failure to start it is ignored.
        /// </summary>
        public void Preview(string processingFileID)
        {
            var processingFile = FindByIDInDataStorage(processingFileID);
            if (processingFile != null && processingFile.GetActiveProcessingData() != null)
            {
                try
                {
                    Process.Start(processingFile.GetTargetFile());
                }
                catch
                {
                }
            }
        }
 
        public void Browse(string processingFileID)
        {
            var processingFile = FindByIDInDataStorage(processingFileID);
            if (processingFile != null)
            {
                try
                {
                    // The first Download-stage data holds the source URL, which is opened with the
                    // shell.
                    var downloadData = processingFile.ProcessingDatas.Where(pd => pd.Stage == ProcessingFileStage.Download).FirstOrDefault() as DownloadData;
                    if (downloadData != null)
                    {
                        // Any exception raised here is swallowed.
                        Process.Start(downloadData.Url);
                    }
                }
                catch
                { 
                }
            }
        } 
        #endregion
        #region Private Methods

        private bool downloaderProviderBeforeExecute(ProcessingFile processingFile)
        {
            return CheckingFileExisting == null || CheckingFileExisting(processingFile);
        }

        private ProcessingFile FindByIDInProviders(string processingFileID)
        {
            lock (processingItemsLocker)
            {
                // Union keeps one copy of a file listed by more than one provider; the first file
                // with a matching ID is returned, or null if there is none.
                return downloaderProvider.ProcessingFiles.Union(mergerProvider.ProcessingFiles).Union(encoderProvider.ProcessingFiles).
                    Where(p => p.ID == processingFileID).FirstOrDefault();                
            }
        }

        /// <summary>
        /// For a file that CanStop, only IsProcessing is cleared on its active data; the next
        /// progress pass sees this, removes the data from its provider and stores it.
        /// </summary>
        private void StopProcessingFile(ProcessingFile processingFile)
        {
            if (processingFile != null)
            {
                if (processingFile.CanStop())
                {
                    processingFile.GetActiveProcessingData().IsProcessing = false;
                    return;
                }

                var currentData = processingFile.GetActiveProcessingData();

                // A file that is not running is only dequeued and kept from auto-starting.
                processingFile.ShouldStartImmediately = false;
                // The queue to search is picked by the type of the active data; data of any other
                // type is left alone.
                if (currentData is DownloadData)
                    downloaderProvider.RemoveFromPendingQueue(currentData.ID);
                else if (currentData is MergeData)
                    mergerProvider.RemoveFromPendingQueue(currentData.ID);
                else if (currentData is EncodeData)
                    encoderProvider.RemoveFromPendingQueue(currentData.ID);
            }
        }

        /// <summary>
        /// Callers must hold processingItemsLocker. The active stage data picks the provider; data
        /// of no known stage type is not pushed, while missing data throws.
        /// </summary>
        private void UnsafePushToProcessingProvider(ProcessingFile processingFile)
        {
            var processingData = processingFile.GetActiveProcessingData();

            if (processingData == null)
                throw new Exception("CurrentData cannot be null");

            if (processingData is DownloadData)
            {
                if (string.IsNullOrEmpty(processingFile.TargetFileFolder))
                {
                    // First throws if storage holds no settings row.
                    processingFile.TargetFileFolder = dataStorage.Read<Settings>(string.Empty).First().DefaultFolderToSaveDownloads;
                }

                downloaderProvider.Push(processingFile, processingData as DownloadData);
                return;
            }
                
            if (processingData is MergeData)
            {
                var previousProcessingData = processingFile.GetProcessingDataByStage<DownloadData>(ProcessingFileStage.Download);
                var mergeData = processingData as MergeData;
                AssignPropertiesFromPreviousProcessingData(previousProcessingData, mergeData);

                // Each downloaded result becomes one merge source, in the order the download stage
                // recorded them.
                mergeData.SourceFiles = previousProcessingData.DownloadedResults.Select(dr => dr.Result).ToArray();
                mergerProvider.Push(processingFile, mergeData);
                return;
            }

            if (processingData is EncodeData)
            {
                // A file downloaded as one stream has no merge stage before its encode.
                var previousProcessingData = processingFile.GetProcessingDataByStage<MergeData>(ProcessingFileStage.Merge) ??
                    (VideoFileProcessingData)processingFile.GetProcessingDataByStage<DownloadData>(ProcessingFileStage.Download);
                var encodeData = processingData as EncodeData;
                AssignPropertiesFromPreviousProcessingData(previousProcessingData, encodeData);

                encoderProvider.Push(processingFile, encodeData);
                return;
            }
        }

        /// <summary>
        /// Clears Size and ProcessedSize so the next stage's progress starts unknown, and carries
        /// LastElapsedTime over from the stage before.
        /// </summary>
        private void AssignPropertiesFromPreviousProcessingData(VideoFileProcessingData sourceData, VideoFileProcessingData targetData)
        {
            targetData.Size = null;
            targetData.ProcessedSize = null;
            targetData.LastElapsedTime = sourceData.LastElapsedTime;
        }

        /// <summary>
        /// Runs one progress pass under the lock and calls the listener outside it.
        /// </summary>
        private void PrepareProgressBarStateSync(bool forceCallingOfCallback)
        {
            var progressData = new ProcessingFileProgressData();

            lock (processingItemsLocker)
            {
                progressBag.ClearChangedItems();
                
                TimeSpan? maxRemainedTime = null;

                // These passes also retire finished data and push next stages, so the counts below
                // describe the state after them.
                CollectProgressForProcessingDatas<DownloadData>(downloaderProvider, ref maxRemainedTime);
                CollectProgressForProcessingDatas<MergeData>(mergerProvider, ref maxRemainedTime);
                CollectProgressForProcessingDatas<EncodeData>(encoderProvider, ref maxRemainedTime);

                var processingItemsCount = ProcessingItemsCount;
                // Adding and subtracting processingItemsCount cancels out, so the total equals
                // LoadedItemsCount: 10 loaded with 3 processing gives 10.
                var totalItemsCount = LoadedItemsCount - processingItemsCount + processingItemsCount;

                progressData.TotalItemsCount = totalItemsCount;
                progressData.ProcessingItemsCount = processingItemsCount;

                // A remaining time is reported only while something is processing.
                if (maxRemainedTime.HasValue && (processingItemsCount == 0))
                    maxRemainedTime = null;
                
                progressData.MaxRemainedTime = maxRemainedTime;
                progressData.ChangedItems = progressBag.PopChangedItems();
                     
                dataStorage.Update(progressData.ChangedItems.Select(it => it.ProcessingData).
                    Where(p => p.Status != ProcessingStatus.Completed));
            }

            // With nothing changed and no force, the listener is not called, so an idle heartbeat
            // produces no callback.
            if (progressData.HasItems() || forceCallingOfCallback)
            {
                ProgressDataCallback(progressData);
            }  
        }

        /// <summary>
        /// Polls one provider's data: it tracks the longest remaining time, saves a file whose last
        /// stage completed, retires data no longer processing and starts the file's next stage.
        /// </summary>
        private void CollectProgressForProcessingDatas<T>(ProcessingProvider<T>  processingProvider, 
            ref TimeSpan? maxRemainedTime) where T : VideoFileProcessingData
        {
            // ToArray copies the data first, because the loop removes items from the provider.
            foreach (var processingData in processingProvider.ProcessingDatas.ToArray())
            {
                // Get maximum remaned time
                var remainedTime = processingData.GetRemainedTime();
                // Keeps the largest value: remaining times of 30 s and 90 s give 90 s. Data with
                // no estimate is ignored.
                if (remainedTime.HasValue && ((maxRemainedTime.HasValue == false) || (remainedTime > maxRemainedTime.Value)))
                    maxRemainedTime = remainedTime;

                var processingFile = processingProvider.GetProcessingFileByProcessingDataID(processingData.ID);
                // Only the final stage completing saves the whole file; data of earlier stages is
                // stored on its own below.
                if (processingFile != null && processingData.Status == ProcessingStatus.Completed && 
                    processingFile.ActiveStage == processingFile.ProcessingDatas.Last().Stage)
                {
                    this.SaveOrUpdate(processingFile);
                }


                // Retired data is removed and stored, then passed to the bag with the file's
                // IsCompleted result.
                if (processingData.IsProcessing == false)
                {
                    processingProvider.Remove(processingData.ID);
                    dataStorage.Update(processingData);
                    
                    if (processingFile != null)
                    {
                        progressBag.Add(processingFile, processingData, processingFile.IsCompleted(), processingData.ShouldRemove);

                        // If the file's active data is now another stage, this one has ended, and
                        // the next stage is pushed when the file can start.
                        if (processingFile.GetActiveProcessingData().ID != processingData.ID)
                        {
                            if (processingFile.CanStart())
                                UnsafePushToProcessingProvider(processingFile);
                        }
                    }
                    continue;
                }

                // Data still processing goes to the bag with false where retired data passes
                // IsCompleted.
                progressBag.Add(processingFile, processingData, false, processingData.ShouldRemove);
            }
        }
       
        #endregion
    }
    #endregion
}
