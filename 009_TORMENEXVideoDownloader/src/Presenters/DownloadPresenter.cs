using Ninject;
using TORMENEX.Common.Commands;
using TORMENEX.Common.Diagnostics;
using TORMENEX.Common.Synchronization;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.Helpers;
using TORMENEX.GUI.Interfaces;
using TORMENEX.GUI.Localizator;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.Abstract.view;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.BLL.Abstract;
using TORMENEX.VideoDownloader.BLL.DownloadModules.Abstract;
using TORMENEX.VideoDownloader.Common.Commands;
using TORMENEX.VideoDownloader.GUI.Views;
using TORMENEX.VideoDownloader.Helpers;
using TORMENEX.VideoDownloader.Model.Enums;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Controls;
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
        /// </summary>
        public void Init()
        {
            downloadViewModel = serviceReceiver.GetService<DownloadViewModel>();
            downloadsModule.ProgressBagStateCallback = DownloadsModule_ProgressBagStateCallback;
        }

        public void StopAll()
        {
            downloadsModule.Stop();
        }
        public void CreateDownloadFromUrl(string url)
        {
            var processingFile = ProcessingModule.ProcessDownloadBunch(url, settingsModule.GetMediaSettings());

            // The returned token source is kept only in a local, so this presenter cannot cancel
            // just this download later. StopAll stops everything in the module.
            var globalCancelationTokenSource = downloadsModule.Download(new ProcessingFile[] { processingFile },
                                                                        settingsModule.GetDegreeOfParallelism(),
                                                                        settingsModule.GetInternetProxy(),
                                                                        downloadViewModel.CollectionView.Collection,
                                                                        DownloadsModuleCheckingFileExisiting,
                                                                        RenameFile);
        }
        /// <summary>
        /// The status shows an analyzing message only while the batch link is extracted, and is
        /// reset to empty before processing starts. If extraction throws, the analyzing text stays
        /// up.
        /// </summary>
        public void CreateDownloadFromBatchUrl(string batchUrl)
        {
            Status = Localizator.GetInstance()[Text.DOWNLOAD_VIEWMODEL_STATUS_ANALYZING];
            var extractResult = ExtractModule.ExtractFromBatchUrl(batchUrl);
            Status = String.Empty;

            var processingFiles = ProcessingModule.ProcessDownloadBunch(extractResult, settingsModule.GetMediaSettings());

            var globalCancelationTokenSource = downloadsModule.Download(processingFiles,
                                                                        settingsModule.GetDegreeOfParallelism(),
                                                                        settingsModule.GetInternetProxy(),
                                                                        downloadViewModel.CollectionView.Collection,
                                                                        DownloadsModuleCheckingFileExisiting,
                                                                        RenameFile);
        }
        /// <summary>
        /// Despite its name this saves. SaveIfNeed only fetches the settings view model on its
        /// first call and persists on later calls.
        /// </summary>
        public void LoadUserSettings()
        {
            var settingsPresenter = serviceReceiver.GetService<SettingsPresenter>();

            settingsPresenter.SaveIfNeed();
        }
        public void SaveUserSettings()
        {
            var settingsModule = Connector.Kernel.Get<ISettingsModule>();
            settingsModule.Save();
        }


        #region Callbacks
        /// <summary>
        /// Returns true only when the target file already exists and the user answers Yes. A
        /// missing file returns false without asking.
        /// </summary>
        private bool DownloadsModuleCheckingFileExisiting(ProcessingFile processingFile)
        {
            return DoesExistFile(processingFile) == true ?
                MessageManager.GetInstance().Show(Localizator.GetInstance()[Text.DOWNLOAD_VIEWMODEL_CALLBACK_CONFIRM_OVERWRITE_FILENAME_TITLE],
                                                  Localizator.GetInstance()[Text.DOWNLOAD_VIEWMODEL_CALLBACK_CONFIRM_OVERWRITE_FILENAME_QUESTION_WITH_PARAM].Replace("{0}", ((VideoFileProcessingData)processingFile.ProcessingData).FileName),
                                                  MessageButtons.YesNo,
                                                  GUI.Enums.CloseButtonAvailability.DontShow,
                                                  MessageIcon.Question) == GUI.Enums.DialogResultType.Yes : false;
        }
        private void DownloadsModule_ProgressBagStateCallback(TORMENEX.Model.DomainModels.Common.ProgressData<VideoFileProcessingData> progressBagState)
        {
            downloadViewModel.UpdateCollectionViewItem(progressBagState);
        }
        #endregion
        #region View logic support
        /// <summary>
        /// Builds the path from the folder and file name without an extension, so a name stored
        /// without its extension will not match an existing file.
        /// </summary>
        private bool DoesExistFile(ProcessingFile processingFile)
        {
            var processingData = ((VideoFileProcessingData)processingFile.ProcessingData);
            var filePath = System.IO.Path.Combine(processingData.FolderPath, processingData.FileName);

            return File.Exists(filePath);
        }
        /// <summary>
        /// The dialog always opens in My Videos, not in the processing file's folder. Cancelling
        /// leaves the file name unchanged.
        /// </summary>
        private void RenameFile(ProcessingFile processingFile)
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            saveFileDialog.FileName = ((VideoFileProcessingData)processingFile.ProcessingData).FileName;
            saveFileDialog.DefaultExt = ((VideoFileProcessingData)processingFile.ProcessingData).Extension;
            saveFileDialog.AddExtension = true;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                ((VideoFileProcessingData)processingFile.ProcessingData).FileName = saveFileDialog.FileName;
                // Only the first open DownloadsView is changed. The flag is set through the
                // dispatcher, so it applies after this callback returns.
                for (int i = 0; i < System.Windows.Application.Current.Windows.Count; i++)
                {
                    Window window = System.Windows.Application.Current.Windows[i];
                    if (window is DownloadsView)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { ((DownloadsView)window).AddItemProviderOverrideEnabled = false; }));
                        break;
                    }
                }
            }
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
