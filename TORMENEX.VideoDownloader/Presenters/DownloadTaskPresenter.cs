using TORMENEX.Common;
using TORMENEX.Common.Json;
using TORMENEX.GUI;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.Forms;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.Model.Media.DomainModels.EncodeParts;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Models.AppSettings;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.DownloadTask;
using TORMENEX.VideoDownloader.WEB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using Ninject;

namespace TORMENEX.VideoDownloader.Presenters
{
    /// <summary>
    /// Maps a download task between its model and view model and fills the format and preset lists.
    /// </summary>
    public class DownloadTaskPresenter : BasePresenter
    {
        private DownloadTaskViewModel downloadTaskViewModel;
        private Model.DomainModels.DownloadTask downloadTask;
        
        public DownloadTaskPresenter(BusinessLogic businessLogic, IViewsFactory viewsFactory)
            : base(businessLogic, viewsFactory)
        {
        }

        /// <summary>
        /// Errors are logged and yield an empty list so the picker shows nothing instead of
        /// failing.
        /// </summary>
        private IEnumerable<ViewModelCollectionItem> DataLoaderForFormats(string loaderFilter, CancellationToken cancellationToken)
        {
            try
            {
                return GetViewModelFormats(loaderFilter);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return new List<ViewModelCollectionItem>();
        }

        private IEnumerable<ViewModelCollectionItem> DataLoaderForPresets(string loaderFilter, CancellationToken cancellationToken)
        {
            try
            {
                // Presets follow the format currently selected in the view model.
                return GetViewModelPresets(downloadTaskViewModel.TargetFormat.SelectedItem == null ? null : (MediaFormat)downloadTaskViewModel.TargetFormat.SelectedItem.Value, loaderFilter);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return new List<ViewModelCollectionItem>();
         }

        /// <summary>
        /// The add-download dialog for a kind of source. On OK its text becomes downloads in the
        /// list; text that gives none opens the dialog again with the error shown.
        /// </summary>
        public void ShowDialog(DownloadTaskSourceType sourceType)
        {
            downloadTask = CreateDownloadTask(sourceType);
            downloadTaskViewModel = new DownloadTaskViewModel();
            AssignModelToViewModel(downloadTask, true);

            var processingFiles = new ProcessingFile[0];
            bool? result;
            do
            {
                // A new view each time reads the error of the text before.
                IView view = CreateView("DownloadTask", downloadTaskViewModel);
                var dialog = new DialogWindow(true, false) { EmbeddedControl = view, Title = Localizator.Localizate(Localizator.CreateString("Download")) };
                dialog.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
                dialog.Owner = System.Windows.Application.Current.MainWindow;
                result = dialog.ShowDialog();
                dialog.EmbeddedControl = null;
                if (result == true)
                {
                    AssignViewModelToModel(downloadTaskViewModel, downloadTask);
                    processingFiles = CreateProcessingFiles(downloadTask.SourceType, downloadTask.SourceValue);
                }
            }
            while (result == true && processingFiles.Length == 0);

            downloadTaskViewModel = null;
            kernel.Get<DownloadPresenter>().Download(processingFiles);
        }

        /// <summary>
        /// Turns the source text into one download for each video it names: a link is checked on
        /// its site, a playlist or a user's page gives its videos, and quick-add text is told its
        /// kind first. The dialog shows what went wrong, and the method returns an
        /// empty array if anything throws.
        /// </summary>
        public ProcessingFile[] CreateProcessingFiles(DownloadTaskSourceType sourceType, string defaultValueForSource = null, ProcessingFile existingProcessingFile = null)
        {
            try
            {
                // Files made outside the dialog take a new task's defaults, the settings' folder
                // and quality as they are now.
                if (downloadTaskViewModel == null)
                    downloadTask = CreateDownloadTask(sourceType);
                downloadTask.SourceType = sourceType;
                downloadTask.SourceValue = defaultValueForSource;
                if (sourceType == DownloadTaskSourceType.QuickAdd)
                    downloadTask.SourceType = businessLogic.YoutubeModule.DetectDownloadTaskSourceForText(defaultValueForSource, out defaultValueForSource).SourceType;

                var detectedUris = businessLogic.YoutubeModule.GenerateUrisForTextAndValidateThem(defaultValueForSource, downloadTask.SourceType, CancellationToken.None)
                                                              .Select(it => new DownloadTaskUriViewModel { Uri = it.Uri, FileName = it.FileName });

                var processingFiles = new List<ProcessingFile>();
                FillProcessingFilesFromDownloadTask(detectedUris.ToArray(), downloadTask, processingFiles);
                return processingFiles.ToArray();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                if (downloadTaskViewModel != null)
                    downloadTaskViewModel.Error = ex.Message;
            }
            return new ProcessingFile[0];
        }

        /// <summary>
        /// Splits pasted text on newline, tab, space, comma and pipe; e.g. "a, #b" yields ["a"].
        /// Pieces starting with "#" or "http#" are dropped.
        /// </summary>
        private string[] ParseTextAsUrls(string text)
        {
            List<string> urls = new List<string>();
            foreach (string item in text.Split('\n', '\t', ' ', ',', '|'))
            {
                if (!String.IsNullOrWhiteSpace(item) && !(item.StartsWith("#") || item.StartsWith("http#")))
                    urls.Add(item);
            }
            return urls.ToArray();
        }

        /// <summary>
        /// The quality list shows the settings' qualities; a direct file has none to choose.
        /// </summary>
        private void AssignModelToViewModel(Model.DomainModels.DownloadTask downloadTask, bool isItNewTask)
        {
            downloadTaskViewModel.SourceType = downloadTask.SourceType.ToString();
            downloadTaskViewModel.SourceValue = downloadTask.SourceValue;
            downloadTaskViewModel.ShouldHideSourceQuality = downloadTask.SourceType == DownloadTaskSourceType.DirectFileURL;
            foreach (var quality in settingsModule.Settings.DefaultVideoQualities)
                downloadTaskViewModel.SourceQuality.Items.Add(new ViewModelCollectionItem(quality.ToString(), ((int)quality).ToString()) { Value = quality });
            downloadTaskViewModel.SourceQuality.SelectedItem = downloadTaskViewModel.SourceQuality.Items.FirstOrDefault(it => downloadTask.SourceQuality.Equals(it.Value));
            downloadTaskViewModel.ShouldConvertToFormat = downloadTask.ShouldConvertToFormat;
            ((ViewModelCollectionWithDataLoader)downloadTaskViewModel.TargetFormat.Items).Load();
            ((ViewModelCollectionWithDataLoader)downloadTaskViewModel.TargetPreset.Items).Load();
            downloadTaskViewModel.TargetFolder = downloadTask.TargetFolder;
            downloadTaskViewModel.ShouldDownloadLater = downloadTask.ShouldDownloadLater;
        }

        /// <summary>
        /// Converting needs a chosen preset; the task keeps a copy of it, with the format it
        /// belongs to, whose extension the converted file takes.
        /// </summary>
        private void AssignViewModelToModel(DownloadTaskViewModel viewModel, Model.DomainModels.DownloadTask downloadTask)
        {
            var presetItem = viewModel.TargetPreset.SelectedItem == null ? null : AppSettingsManager.Instance.LoadPresetsCollection(viewModel.SourceType, viewModel.DetectedUris)
                                                                                                  .FirstOrDefault(it => it.DisplayValue == (string)viewModel.TargetPreset.SelectedItem.Value);
            downloadTask.SourceValue = viewModel.SourceValue;
            downloadTask.SourceQuality = viewModel.SourceQuality.SelectedItem == null ? null : (VideoQuality?)viewModel.SourceQuality.SelectedItem.Value;
            downloadTask.ShouldConvertToFormat = viewModel.ShouldConvertToFormat && presetItem != null;
            if (downloadTask.ShouldConvertToFormat)
            {
                var mediaFormat = (MediaFormat)AppSettingsManager.Instance.LoadFormatsCollection(viewModel.SourceType, viewModel.DetectedUris).First(it => it.DisplayValue == presetItem.FormatsSelectorValue).Value;
                var mediaPreset = (MediaPreset)presetItem.Value;
                downloadTask.EncoderSettings.CopyFromSource(JsonSerializator.Deserialize<EncoderSettings>(JsonSerializator.Serialize(mediaPreset)));
                downloadTask.EncoderSettings.BasedOnFormatID = mediaFormat.ID;
                downloadTask.EncoderSettings.BasedOnFormatFileExtension = mediaFormat.Extension;
                downloadTask.EncoderSettings.BasedOnPresetID = mediaPreset.ID;
            }
            downloadTask.TargetFolder = viewModel.TargetFolder;
            downloadTask.ShouldDownloadLater = viewModel.ShouldDownloadLater;
        }

        /// <summary>
        /// Each detected link becomes a download of the task's quality into its folder, named by
        /// the link's title. The video site gives one full stream up to 720 lines and video and
        /// sound apart above, so only then is a merge stage added; other sites give one stream.
        /// An encode stage follows when the task converts.
        /// </summary>
        private void FillProcessingFilesFromDownloadTask(DownloadTaskUriViewModel[] detectedUris, Model.DomainModels.DownloadTask downloadTask, List<ProcessingFile> processingFiles)
        {
            foreach (var uri in detectedUris)
            {
                var stages = new List<VideoFileProcessingData> { new DownloadData { Url = uri.Uri.AbsoluteUri, VideoQuality = downloadTask.SourceQuality } };
                if (IsYoutubeUri(uri.Uri) && downloadTask.SourceQuality > VideoQuality.p720)
                    stages.Add(new MergeData());
                if (downloadTask.ShouldConvertToFormat)
                    stages.Add(new EncodeData { EncoderSettingsJson = JsonSerializator.Serialize(downloadTask.EncoderSettings) });

                processingFiles.Add(new ProcessingFile(stages.ToArray())
                {
                    Description = uri.FileName,
                    TargetFileFolder = downloadTask.TargetFolder,
                    ShouldStartImmediately = !downloadTask.ShouldDownloadLater
                });
            }
        }

        /// <summary>
        /// A new task takes the settings' default quality and folder.
        /// </summary>
        private Model.DomainModels.DownloadTask CreateDownloadTask(DownloadTaskSourceType sourceType)
        {
            return new Model.DomainModels.DownloadTask
            {
                SourceType = sourceType,
                SourceQuality = settingsModule.Settings.DefaultVideoQuality,
                TargetFolder = settingsModule.Settings.DefaultFolderToSaveDownloads
            };
        }

        private static bool IsYoutubeUri(Uri uri)
        {
            return uri.Host.EndsWith("youtube.com", StringComparison.OrdinalIgnoreCase) || uri.Host.EndsWith("youtu.be", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The active formats of the settings; a filter keeps those whose name contains it.
        /// </summary>
        private List<ViewModelCollectionItem> GetViewModelFormats(string filter)
        {
            var termText = filter?.Trim() ?? String.Empty;
            // Empty or blank filter keeps all formats; otherwise a case-insensitive substring
            // match on the name.
            return settingsModule.MediaFormatsAndPresets.GetAllFormats().Where(it => it.IsActive && it.Description.ContainsCaseInsensitive(termText))
                                        .Select(it => new ViewModelCollectionItem(it.ID, it.Description) { Value = it }).ToList();
        }

        /// <summary>
        /// Returns an empty list when no format is given.
        /// </summary>
        private List<ViewModelCollectionItem> GetViewModelPresets(MediaFormat mediaFormat, string filter)
        {
            var termText = filter?.Trim();
            var list = new List<ViewModelCollectionItem>();
            
            if (mediaFormat != null)
            {
                list.AddRange(mediaFormat.Presets.Items.Where(it => it.Name.ContainsCaseInsensitive(termText))
                                                       .Select(it => new ViewModelCollectionItem(it.ID, it.Name) { Value = it }));
            }
            return list;
        }
    }
}
