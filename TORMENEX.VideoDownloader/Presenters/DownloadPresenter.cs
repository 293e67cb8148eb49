using Ninject;
using TORMENEX.GUI;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.Helpers;
using TORMENEX.GUI.ViewModels;
using TORMENEX.GUI.Views;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.GUI.Views;
using TORMENEX.VideoDownloader.Commands.Download;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.VideoDownloader.ViewModels.Youtube;
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace TORMENEX.VideoDownloader.Presenters
{
    /// <summary>
    /// Presenter behind the downloads list. It turns a single link or a batch link into processing
    /// files, hands them to the downloads module with the current settings, and answers its
    /// overwrite and rename questions through dialogs.
    /// </summary>
    public class DownloadPresenter : BasePresenter, IProcessingStatus
    {
        private DownloadViewModel downloadViewModel = null;
        private string status = null;

        public DownloadPresenter(BusinessLogic businessLogic, IViewsFactory viewsFactory)
            : base(businessLogic, viewsFactory)
        {
        }

        /// <summary>
        /// Raised on every assignment to Status, including an assignment of the same value, with
        /// the presenter and the new text.
        /// </summary>
        public event Action<BasePresenter, string> StatusUpdated;
        public string Status
        {
            get { return status; }
            set { status = value; RaiseStatusUpdated(); }
        }


        /// <summary>
        /// Must run before any download is created, because both create methods read
        /// downloadViewModel's collection and the progress callback writes into that view model.
        /// Fills the view model's list, settings and commands, and listens to the downloads.
        /// </summary>
        public void Init()
        {
            downloadViewModel = kernel.Get<DownloadViewModel>();
            downloadViewModel.Items = new ViewModelCollection();
            downloadViewModel.Settings = new DownloadSettingsViewModel(settingsModule);

            downloadViewModel.DownloadShowProgressCommand = new DownloadShowProgressCommand();
            downloadViewModel.LoadStoredDownloadsCommand = new LoadStoredDownloadsCommand();
            downloadViewModel.DownloadUrlCommand = new DownloadTaskCommand(DownloadTaskSourceType.URL);
            downloadViewModel.DownloadPlaylistCommand = new DownloadTaskCommand(DownloadTaskSourceType.PlaylistID);
            downloadViewModel.DownloadUserUploadsCommand = new DownloadTaskUserUploadsCommand();
            downloadViewModel.DownloadUserFavoritesCommand = new DownloadTaskUserFavoritesCommand();
            downloadViewModel.DownloadBatchCommand = new DownloadTaskCommand(DownloadTaskSourceType.BatchURLs);
            downloadViewModel.DownloadDirectCommand = new DownloadTaskCommand(DownloadTaskSourceType.DirectFileURL);
            downloadViewModel.DownloadQuickAddCommand = new DownloadTaskCommand(DownloadTaskSourceType.QuickAdd);

            downloadViewModel.DownloadControlPlayCommand = new DownloadControlPlayCommand<DownloadViewModel>();
            downloadViewModel.DownloadControlPreviewCommand = new DownloadControlPreviewCommand<DownloadViewModel>();
            downloadViewModel.DownloadControlOpenFolderCommand = new DownloadControlOpenFolderCommand<DownloadViewModel>();
            downloadViewModel.DownloadControlBrowseCommand = new DownloadControlBrowseCommand<DownloadViewModel>();
            downloadViewModel.DownloadControlStartCommand = new DownloadControlStartCommand<DownloadViewModel>();
            downloadViewModel.DownloadControlStopCommand = new DownloadControlStopCommand<DownloadViewModel>();
            downloadViewModel.DownloadControlRemoveCommand = new DownloadControlRemoveCommand<DownloadViewModel>();
            downloadViewModel.DownloadControlStartAllCommand = new DownloadControlStartAllCommand();
            downloadViewModel.DownloadControlStopAllCommand = new DownloadControlStopAllCommand();
            downloadViewModel.DownloadControlRemoveAllCommand = new DownloadControlRemoveAllCommand();
            downloadViewModel.DownloadControlRemoveCompletedCommand = new DownloadControlRemoveCompletedCommand();
            downloadViewModel.DownloadControlCreatePlaylistCommand = new DownloadControlCreatePlaylistCommand();
            downloadViewModel.DownloadControlLoadUrlListCommand = new DownloadControlLoadUrlListCommand();
            downloadViewModel.DownloadControlSaveUrlListCommand = new DownloadControlSaveUrlListCommand();
            downloadViewModel.DownloadControlCopyAllToFolderCommand = new DownloadControlCopyAllToFolderCommand();

            downloadsModule.ProgressDataCallback += DownloadsModule_ProgressBagStateCallback;
            downloadsModule.CheckingFileExisting = DownloadsModuleCheckingFileExisting;
        }

        /// <summary>
        /// The downloads screen for the main window's Download tab; Init must have run.
        /// </summary>
        public IView CreateView()
        {
            return CreateView("Download", downloadViewModel);
        }

        public void StopAll()
        {
            downloadsModule.StopAll();
        }
        public void CreateDownloadFromUrl(string url)
        {
            var processingFiles = kernel.Get<DownloadTaskPresenter>().CreateProcessingFiles(DownloadTaskSourceType.URL, url);

            Download(processingFiles);
        }
        /// <summary>
        /// The status shows an analyzing message only while the batch link is extracted, and is
        /// reset to empty before processing starts. If extraction throws, the analyzing text stays
        /// up.
        /// </summary>
        public void CreateDownloadFromBatchUrl(string batchUrl)
        {
            Status = Localizator.GetInstance()["DownloadStatusAnalyzing"];
            var extractResult = businessLogic.YoutubeModule.DetectDownloadTaskSourceForText(batchUrl, out batchUrl);
            var processingFiles = kernel.Get<DownloadTaskPresenter>().CreateProcessingFiles(extractResult.SourceType, batchUrl);
            Status = String.Empty;

            Download(processingFiles);
        }
        /// <summary>
        /// Stores the downloads, lists them, and starts those that are not to wait for a start by
        /// hand. The settings' parallelism and proxy apply to them through the business logic.
        /// </summary>
        public void Download(ProcessingFile[] processingFiles)
        {
            foreach (var processingFile in processingFiles)
            {
                downloadsModule.SaveOrUpdate(processingFile);
                downloadViewModel.AddProcessingFile(processingFile);
                if (processingFile.ShouldStartImmediately)
                    downloadsModule.Start(processingFile.ID);
            }
        }
        /// <summary>
        /// Despite its name this saves. SaveIfNeed only fetches the settings view model on its
        /// first call and persists on later calls.
        /// </summary>
        public void LoadUserSettings()
        {
            kernel.Get<SettingsPresenter>().SaveIfNeed();
        }
        public void SaveUserSettings()
        {
            settingsModule.Save();
        }


        #region Callbacks
        /// <summary>
        /// A download may go ahead when its target file does not exist yet, or when the user
        /// answers Yes to overwriting it; a No offers to save it under another name. The question
        /// is asked on the screen's thread, as the downloads run on others.
        /// </summary>
        private bool DownloadsModuleCheckingFileExisting(ProcessingFile processingFile)
        {
            bool isAccepted = !DoesExistFile(processingFile);
            if (!isAccepted)
                GUIUtils.InvokeInMainThread(() =>
                {
                    isAccepted = MessageBoxView.ShowQuestion(Localizator.CreateConstantString(Localizator.GetInstance()["ConfirmOverwriteFileName"].Replace("{0}", processingFile.TargetFileName)),
                                                             Localizator.CreateString("Yes"), Localizator.CreateString("No"), null) == true;
                    if (!isAccepted)
                    {
                        RenameFile(processingFile);
                        isAccepted = !DoesExistFile(processingFile);
                    }
                });
            return isAccepted;
        }
        private void DownloadsModule_ProgressBagStateCallback(TORMENEX.Model.DomainModels.Common.ProgressData<VideoFileProcessingData> progressBagState)
        {
            downloadViewModel.DownloadShowProgressCommand.Execute(progressBagState);
        }
        #endregion
        #region View logic support
        /// <summary>
        /// The target the download stage named: its folder and file name.
        /// </summary>
        private bool DoesExistFile(ProcessingFile processingFile)
        {
            return File.Exists(processingFile.GetTargetFile());
        }
        /// <summary>
        /// The dialog always opens in My Videos, not in the processing file's folder. Cancelling
        /// leaves the file name unchanged.
        /// A chosen file gives the target's folder and name.
        /// </summary>
        private void RenameFile(ProcessingFile processingFile)
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            saveFileDialog.FileName = processingFile.TargetFileName;
            saveFileDialog.DefaultExt = Path.GetExtension(processingFile.TargetFileName);
            saveFileDialog.AddExtension = true;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                processingFile.TargetFileFolder = Path.GetDirectoryName(saveFileDialog.FileName);
                processingFile.TargetFileName = Path.GetFileName(saveFileDialog.FileName);
            }
            saveFileDialog.Dispose();
        }
        #endregion
        /// <summary>
        /// Copying the handler first keeps a subscriber that unsubscribes on another thread from
        /// causing a null call.
        /// </summary>
        private void RaiseStatusUpdated()
        {
            var localStatusUpdated = StatusUpdated;
            if (localStatusUpdated != null)
                localStatusUpdated(this, Status);
        }
    }
}
