/*
 * Backs a download list view. It exposes the toolbar and context-menu commands as settable
 * properties, holds the download rows in Items, and keeps a private dictionary from each
 * processing-data ID to the ID of the processing file that owns it. AddProcessingFile puts a row
 * in Items and records every one of its processing-data IDs through AddProcessingDataToCache.
 * FindProcessingFileViewModelByProcessingDataID then turns a data ID back into its row, which
 * needs both a dictionary entry and a row with the matching ID in Items. Items, Settings and the
 * commands are never created here, so they must be assigned through their properties before use.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Ninject;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.Commands;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.VideoDownloader.ViewModels.Youtube;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

namespace TORMENEX.VideoDownloader.ViewModels
{
    public class DownloadViewModel : ViewModel, ICustomViewModelSettings<DownloadSettingsViewModel>
    {
        #region Commands
        // Toolbar
        private Command _DownloadShowProgressCommand;
        /// <summary>
        /// Backing fields for the public command properties below. Nothing in this class assigns
        /// them, so each one stays null until it is set through its property.
        /// </summary>
        private Command _LoadStoredDownloadsCommand;
        private Command _DownloadUrlCommand;
        private Command _DownloadPlaylistCommand;
        private Command _DownloadUserUploadsCommand;
        private Command _DownloadUserFavoritesCommand;
        private Command _DownloadBatchCommand;
        private Command _DownloadDirectCommand;
        private Command _DownloadQuickAddCommand;

        // ListView Toolbar
        private Command _DownloadControlPlayCommand;
        private Command _DownloadControlPreviewCommand;
        private Command _DownloadControlOpenFolderCommand;
        private Command _DownloadControlBrowseCommand;
        private Command _DownloadControlStartCommand;
        private Command _DownloadControlStopCommand;
        private Command _DownloadControlRemoveCommand;
        private Command _DownloadControlStartAllCommand;
        private Command _DownloadControlStopAllCommand;
        private Command _DownloadControlRemoveAllCommand;
        private Command _DownloadControlRemoveCompletedCommand;
        private Command _DownloadControlCreatePlaylistCommand;
        private Command _DownloadControlLoadUrlListCommand;
        private Command _DownloadControlSaveUrlListCommand;
        private Command _DownloadControlCopyAllToFolderCommand;

        // ListView Context Menu
        private CommandAdapter _ListViewDownloadControlPlayCommand;
        /// <summary>
        /// The context-menu entries are CommandAdapter rather than Command. Like the other fields,
        /// they are only read and written through their properties.
        /// </summary>
        private CommandAdapter _ListViewDownloadControlPreviewCommand;
        private CommandAdapter _ListViewDownloadControlOpenFolderCommand;
        private CommandAdapter _ListViewDownloadControlBrowseCommand;
        private CommandAdapter _ListViewDownloadControlStartCommand;
        private CommandAdapter _ListViewDownloadControlStopCommand;
        private CommandAdapter _ListViewDownloadControlRemoveCommand;
        #endregion

        /// <summary>
        /// Maps a processing-data ID to the ID of the ProcessingFile that owns it. Each data ID has
        /// at most one entry, because AddProcessingDataToCache replaces an entry rather than adding
        /// a second one. The value is a file ID, not a row, so each lookup finds the row again in
        /// Items.
        /// </summary>
        private Dictionary<string, string> processingDataCache = new Dictionary<string, string>();
        private string filter;

        /// <summary>
        /// The setter only stores the text, so nothing here reapplies a filter when the value
        /// changes.
        /// </summary>
        public string Filter { get { return this.filter; } set { this.filter = value; } }
        public DownloadSettingsViewModel Settings { get; set; }
        /// <summary>
        /// Returns the same Settings object, typed as the base ViewModel. It is null until Settings
        /// is assigned.
        /// </summary>
        public ViewModel CustomSettings 
        { 
            get
            { 
                return this.Settings;
            }
        }
        /// <summary>
        /// Holds the rows. Lookups consider only its ProcessingFileViewModel entries.
        /// </summary>
        public ViewModelCollection Items { get; set; }
        public ProcessingFileViewModel ActiveProcessingFileItem { get; set; }

        #region Commands
        #region Button Toolbar
        public Command DownloadShowProgressCommand { get { return _DownloadShowProgressCommand; } set { _DownloadShowProgressCommand = value; } }
        public Command LoadStoredDownloadsCommand { get { return _LoadStoredDownloadsCommand; } set { _LoadStoredDownloadsCommand = value; } }
        public Command DownloadUrlCommand { get { return _DownloadUrlCommand; } set { _DownloadUrlCommand = value; } }
        public Command DownloadPlaylistCommand { get { return _DownloadPlaylistCommand; } set { _DownloadPlaylistCommand = value; } }
        public Command DownloadUserUploadsCommand { get { return _DownloadUserUploadsCommand; } set { _DownloadUserUploadsCommand = value; } }
        public Command DownloadUserFavoritesCommand { get { return _DownloadUserFavoritesCommand; } set { _DownloadUserFavoritesCommand = value; } }
        public Command DownloadBatchCommand { get { return _DownloadBatchCommand; } set { _DownloadBatchCommand = value; } }
        public Command DownloadDirectCommand { get { return _DownloadDirectCommand; } set { _DownloadDirectCommand = value; } }
        public Command DownloadQuickAddCommand { get { return _DownloadQuickAddCommand; } set { _DownloadQuickAddCommand = value; } }
        #endregion

        #region ListView Toolbar Commands
        public Command DownloadControlPlayCommand { get { return _DownloadControlPlayCommand; } set { _DownloadControlPlayCommand = value; } }
        public Command DownloadControlPreviewCommand { get { return _DownloadControlPreviewCommand; } set { _DownloadControlPreviewCommand = value; } }
        public Command DownloadControlOpenFolderCommand { get { return _DownloadControlOpenFolderCommand; } set { _DownloadControlOpenFolderCommand = value; } }
        public Command DownloadControlBrowseCommand { get { return _DownloadControlBrowseCommand; } set { _DownloadControlBrowseCommand = value; } }
        public Command DownloadControlStartCommand { get { return _DownloadControlStartCommand; } set { _DownloadControlStartCommand = value; } }
        public Command DownloadControlStopCommand { get { return _DownloadControlStopCommand; } set { _DownloadControlStopCommand = value; } }
        public Command DownloadControlRemoveCommand { get { return _DownloadControlRemoveCommand; } set { _DownloadControlRemoveCommand = value; } }
        public Command DownloadControlStartAllCommand { get { return _DownloadControlStartAllCommand; } set { _DownloadControlStartAllCommand = value; } }
        public Command DownloadControlStopAllCommand { get { return _DownloadControlStopAllCommand; } set { _DownloadControlStopAllCommand = value; } }
        public Command DownloadControlRemoveAllCommand { get { return _DownloadControlRemoveAllCommand; } set { _DownloadControlRemoveAllCommand = value; } }
        public Command DownloadControlRemoveCompletedCommand { get { return _DownloadControlRemoveCompletedCommand; } set { _DownloadControlRemoveCompletedCommand = value; } }
        public Command DownloadControlCreatePlaylistCommand { get { return _DownloadControlCreatePlaylistCommand; } set { _DownloadControlCreatePlaylistCommand = value; } }
        public Command DownloadControlLoadUrlListCommand { get { return _DownloadControlLoadUrlListCommand; } set { _DownloadControlLoadUrlListCommand = value; } }
        public Command DownloadControlSaveUrlListCommand { get { return _DownloadControlSaveUrlListCommand; } set { _DownloadControlSaveUrlListCommand = value; } }
        public Command DownloadControlCopyAllToFolderCommand { get { return _DownloadControlCopyAllToFolderCommand; } set { _DownloadControlCopyAllToFolderCommand = value; } }
        #endregion

        #region ListView Context Menu Commands
        public CommandAdapter ListViewDownloadControlPlayCommand { get { return _ListViewDownloadControlPlayCommand; } set { _ListViewDownloadControlPlayCommand = value; } }
        public CommandAdapter ListViewDownloadControlPreviewCommand { get { return _ListViewDownloadControlPreviewCommand; } set { _ListViewDownloadControlPreviewCommand = value; } }
        public CommandAdapter ListViewDownloadControlOpenFolderCommand { get { return _ListViewDownloadControlOpenFolderCommand; } set { _ListViewDownloadControlOpenFolderCommand = value; } }
        public CommandAdapter ListViewDownloadControlBrowseCommand { get { return _ListViewDownloadControlBrowseCommand; } set { _ListViewDownloadControlBrowseCommand = value; } }
        public CommandAdapter ListViewDownloadControlStartCommand { get { return _ListViewDownloadControlStartCommand; } set { _ListViewDownloadControlStartCommand = value; } }
        public CommandAdapter ListViewDownloadControlStopCommand { get { return _ListViewDownloadControlStopCommand; } set { _ListViewDownloadControlStopCommand = value; } }
        public CommandAdapter ListViewDownloadControlRemoveCommand { get { return _ListViewDownloadControlRemoveCommand; } set { _ListViewDownloadControlRemoveCommand = value; } }
        #endregion
        #endregion

        /// <summary>
        /// Creates nothing. Calling AddProcessingFile before Items is assigned throws a
        /// NullReferenceException at Items.Add.
        /// </summary>
        public DownloadViewModel()
        {
        }

        /// <summary>
        /// Lists a download, and maps each of its stages' data to its row for the progress
        /// reports.
        /// </summary>
        public ProcessingFileViewModel AddProcessingFile(ProcessingFile processingFile)
        {
            // The row is added to Items before its data IDs are cached, so lookups made while
            // caching them can already reach it.
            var processingFileViewModel = ProcessingFileViewModel.GetInstance(processingFile);
            Items.Add(processingFileViewModel);
            // Each data ID is mapped to this file's ID. If a data ID was already mapped to another
            // file, that file's row has its ProcessingData cleared as the mapping moves.
            foreach (var processingData in processingFile.ProcessingDatas)
                AddProcessingDataToCache(processingData.ID, processingFile.ID);
            return processingFileViewModel;
        }

        public void AddProcessingDataToCache(string processingDataID, string processingFileID)
        {
            // The row is looked up before the old entry is removed, because the lookup goes
            // through the cache. Reversing the order would always yield null and leave the old
            // row's text in place. The cast holds because the lookup returns only a
            // ProcessingFileViewModel or null. A null data ID throws ArgumentNullException from
            // the dictionary here.
            ProcessingFileViewModel processingFileViewModel = (ProcessingFileViewModel)FindProcessingFileViewModelByProcessingDataID(processingDataID);
            // Re-registering a data ID moves it. For example, with d1 mapped to f1, calling with
            // (d1, f2) finds f1's row, removes the entry, sets that row's ProcessingData to an
            // empty string, and then maps d1 to f2. If f1's row is no longer in Items, only the
            // mapping changes.
            if (processingDataCache.ContainsKey(processingDataID))
            {
                processingDataCache.Remove(processingDataID);
                if (processingFileViewModel != null)
                {
                    processingFileViewModel.ProcessingData = string.Empty;
                }
            }
            
            // Add cannot hit a duplicate key here, because any existing entry for this ID was
            // removed just above.
            processingDataCache.Add(processingDataID, processingFileID);
        }

        /// <summary>
        /// Afterwards every lookup returns null until IDs are added again. Items and each row's
        /// ProcessingData are left unchanged.
        /// </summary>
        public void ClearProcessingDataCache()
        {
            this.processingDataCache.Clear();
        }

        /// <summary>
        /// Returns null when the data ID has no entry, or when no row in Items has the mapped file
        /// ID.
        /// </summary>
        public ViewModel FindProcessingFileViewModelByProcessingDataID(string processingDataID)
        {
            ViewModel result = null;

            string processingFileID;

            if (processingDataCache.TryGetValue(processingDataID, out processingFileID))
            {
                // SingleOrDefault throws InvalidOperationException if two rows share the file ID,
                // so Items must hold at most one row per file ID.
                result = Items.OfType<ProcessingFileViewModel>().Where(x => x.ID == processingFileID).SingleOrDefault();
            }

            return result;
        }
    }
}
