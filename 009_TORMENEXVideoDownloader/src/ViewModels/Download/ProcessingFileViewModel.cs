using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using TORMENEX.GUI;
using TORMENEX.GUI.Commands;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.VideoDownloader.Model.DomainModels.MediaParts;
using TORMENEX.VideoDownloader.ViewModels.Common;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.Model.DomainModels.ProcessingFileParts.MediaParts;

namespace TORMENEX.VideoDownloader.ViewModels.Download
{
    /// <summary>
    /// View-model row for one queued download, and AfterPropertyChanged raises notifications for
    /// properties derived from others so bindings refresh.
    /// </summary>
    public class ProcessingFileViewModel : ViewModelCollectionItem
    {
        #region Properties

        /// Проарти для биндинга и переопределения событий.

        /// Base Properties
        public DateTime CreatedDate { get; set; }
        public BitmapImage ScreenShot { get; set; }
        public String Url { get; set; }
        /// **************************
        /// Default Options Properties
        public String Folder { get; set; }
        private String fileName { get; set; }
        public string FileName
        {
            // A null name shows the placeholder text, so a binding never sees null, but
            // GetFullFileName will also use the placeholder.
            get { return fileName ?? "## Не указано ##"; }
            set { fileName = value; }
        }
        public int? Quality { get; set; }
        /// **************************
        /// Media Parts Properties
        public TimeSpan? Duration { get; set; }
        public Int64? ProcessedSize { get; set; }
        private Int64? size { get; set; }
        public Int64? Size
        {
            // Null reads back as 0, so a binding or sum over Size never sees null; ProcessedSize
            // has no such default.
            get { return size ?? 0; }
            set { size = value; }
        }
        public TimeSpan? ElapsedTime { get; set; }
        public TimeSpan? EstimatedTime { get; set; }
        public int? Speed { get; set; }
        /// **************************
        /// Processing Parts Properties
        public int? Progress { get; set; }
        public String Status { get; set; }
        public bool CanStart { get; set; }
        public bool CanStop { get; set; }
        public String Memo { get; set; }
        public String Stage { get; set; }
        public String Error { get; set; }
        public bool UseSpeedCalculation { get; set; }
        public BitmapImage StageImage { get; set; }
        public BitmapImage StageSelectedImage { get; set; }
        public BitmapImage ErrorImage { get; set; }
        /// **************************
        /// Download Control Commands
        public CommandAdapter DownloadControlStartCommand { get; set; }
        public CommandAdapter DownloadControlStopCommand { get; set; }
        public CommandAdapter DownloadControlPreviewCommand { get; set; }
        public CommandAdapter DownloadControlPauseResumeCommand { get; set; }
        public CommandAdapter DownloadControlOpenFolderCommand { get; set; }
        public CommandAdapter DownloadControlBrowseCommand { get; set; }
        public CommandAdapter DownloadControlRemoveCommand { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Joins with a single backslash, so a Folder ending in a backslash gives a doubled
        /// separator, and an empty Folder gives a leading one.
        /// </summary>
        public String GetFullFileName()
        {
            return String.Format("{0}\\{1}", Folder, FileName);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// A null status counts as the enum's default value, so it is startable only if that
        /// default is InQueue, Stopped or Ended.
        /// </summary>
        public static bool GetCanStartFromStatus(ProcessingStatus? status)
        {
            if (status.GetValueOrDefault() == ProcessingStatus.InQueue ||
                status.GetValueOrDefault() == ProcessingStatus.Stopped ||
                status.GetValueOrDefault() == ProcessingStatus.Ended)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Anything other than Stopping or Stopped, including null, may be stopped, so stopping is
        /// offered even for ended items.
        /// </summary>
        public static bool GetCanStopFromStatus(ProcessingStatus? status)
        {
            if (status.GetValueOrDefault() != ProcessingStatus.Stopping &&
                status.GetValueOrDefault() != ProcessingStatus.Stopped)
            {
                return true;
            }
            return false;
        }

        public static String GetStatusDescription(ProcessingStatus? status)
        {
            // Null gives an empty string so the status column stays blank rather than showing a
            // default enum name.
            return status.HasValue ? status.ToString() : "";
        }

        public static String GetStageDescription(ProcessingFileStage stage)
        {
            switch (stage)
            {
                case ProcessingFileStage.Initializing:
                    return "Инициализация...";
                case ProcessingFileStage.ReadingPage:
                    return "Чтение страницы...";
                case ProcessingFileStage.DownloadingVideo:
                    return "Загрузка...";
                case ProcessingFileStage.DownloadingScreenShot:
                    return "Загрузка картинки...";
                case ProcessingFileStage.PostProcessing:
                    return "Постобработка...";
                case ProcessingFileStage.Stopped:
                    return "Остановлено";
                default:
                    // Stages without a caption fall back to the enum name, so a new stage still
                    // shows something.
                    return stage.ToString();
            }
        }

        /// <summary>
        /// Each stage has a normal and a selected image key; unknown stages give null, and a
        /// binding then shows no image.
        /// </summary>
        public static BitmapImage GetStageImage(ProcessingFileStage stage, Boolean useSelectedImage = false)
        {
            switch (stage)
            {
                case ProcessingFileStage.Initializing:
                    return useSelectedImage ? ResourceHelper.GetImageByKey("StageInitializingSelectedImage") : ResourceHelper.GetImageByKey("StageInitializingImage");
                case ProcessingFileStage.ReadingPage:
                    return useSelectedImage ? ResourceHelper.GetImageByKey("StageReadingPageSelectedImage") : ResourceHelper.GetImageByKey("StageReadingPageImage");
                case ProcessingFileStage.DownloadingVideo:
                    return useSelectedImage ? ResourceHelper.GetImageByKey("StageDownloadingVideoSelectedImage") : ResourceHelper.GetImageByKey("StageDownloadingImage");
                case ProcessingFileStage.DownloadingScreenShot:
                    return useSelectedImage ? ResourceHelper.GetImageByKey("StageDownloadingScreenShotSelectedImage") : ResourceHelper.GetImageByKey("StageDownloadingScreenShotImage");
                case ProcessingFileStage.PostProcessing:
                    return useSelectedImage ? ResourceHelper.GetImageByKey("StagePostProcessingSelectedImage") : ResourceHelper.GetImageByKey("StagePostProcessingImage");
                case ProcessingFileStage.Stopped:
                    return useSelectedImage ? ResourceHelper.GetImageByKey("StageStoppedSelectedImage") : ResourceHelper.GetImageByKey("StageStoppedImage");
                default:
                    return null;
            }
        }

        public static BitmapImage GetErrorImage()
        {
            return ResourceHelper.GetImageByKey("Error");
        }

        #endregion

        protected override void AfterPropertyChanged(PropertyChangedEventArgs args)
        {
            base.AfterPropertyChanged(args);

            String propName = args.PropertyName;

            // Speed is re-announced on size changes only when UseSpeedCalculation is off.
            if (propName.Equals(AppHelper.GetPropertyName(this, vm => vm.Size)) ||
                propName.Equals(AppHelper.GetPropertyName(this, vm => vm.ProcessedSize)))
            {
                if (!UseSpeedCalculation)
                {
                    NotifyPropertyChanged(AppHelper.GetPropertyName(this, vm => vm.Speed));
                }
            }
            else if (propName.Equals(AppHelper.GetPropertyName(this, vm => vm.ElapsedTime)))
            {
                if (!UseSpeedCalculation)
                {
                    NotifyPropertyChanged(AppHelper.GetPropertyName(this, vm => vm.EstimatedTime));
                }
            }
            else if (propName.Equals(AppHelper.GetPropertyName(this, vm => vm.Stage)))
            {
                // Both stage images are re-announced when Stage changes, so normal and selected
                // rows both refresh.
                NotifyPropertyChanged(AppHelper.GetPropertyName(this, vm => vm.StageImage));
                NotifyPropertyChanged(AppHelper.GetPropertyName(this, vm => vm.StageSelectedImage));
            }
            else if (propName.Equals(AppHelper.GetPropertyName(this, vm => vm.Error)))
            {
                NotifyPropertyChanged(AppHelper.GetPropertyName(this, vm => vm.ErrorImage));
            }
            else if (propName.Equals(AppHelper.GetPropertyName(this, vm => vm.CanStart)))
            {
                // Status is re-announced when either CanStart or CanStop changes.
                NotifyPropertyChanged(AppHelper.GetPropertyName(this, vm => vm.Status));
            }
            else if (propName.Equals(AppHelper.GetPropertyName(this, vm => vm.CanStop)))
            {
                NotifyPropertyChanged(AppHelper.GetPropertyName(this, vm => vm.Status));
            }
        }
    }
}
