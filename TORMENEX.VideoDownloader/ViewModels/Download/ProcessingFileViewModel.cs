/*
 * Shapes one download into a row of the downloads list. GetInstance builds the row from a
 * ProcessingFile: it takes the URL and quality from the Download stage's data, copies the active
 * stage's state through SetProcessingData and wires each row command to the row itself.
 * SetProcessingData refreshes the state in one pass and announces the fields it sets.
 * AfterPropertyChanged then chains those announcements onto the properties derived from them, such
 * as the stage and error images and Status. The static helpers turn status and stage values into
 * the row's flags, texts and images.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using TORMENEX.GUI;
using TORMENEX.GUI.Commands;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;
using TORMENEX.VideoDownloader.ViewModels.Common;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.Commands.Download;

namespace TORMENEX.VideoDownloader.ViewModels.Download
{
    public class ProcessingFileViewModel : ViewModelCollectionItem
    {
        #region Properties

        /// Проарти для биндинга и переопределения событий.

        /// Base Properties
        /// The images are kept as object, so a row loads without the imaging library of WPF;
        /// an image binding takes the BitmapImage they hold as it is.
        public DateTime CreatedDate { get; set; }
        public object ScreenShot { get; set; }
        public String Url { get; set; }
        /// **************************
        /// Default Options Properties
        public String Folder { get; set; }
        /// <summary>
        /// FileName falls back to a fixed placeholder text when no name is set, and GetFullFileName
        /// then uses that text too.
        /// </summary>
        private String fileName { get; set; }
        public string FileName
        {
            get { return fileName ?? "## Не указано ##"; }
            set { fileName = value; }
        }
        public int? Quality { get; set; }
        /// **************************
        /// Media Parts Properties
        public TimeSpan? Duration { get; set; }
        public Int64? ProcessedSize { get; set; }
        private Int64? size { get; set; }
        /// <summary>
        /// Size reads 0 when unset, so a binding never sees null, though the backing field keeps
        /// the null.
        /// </summary>
        public Int64? Size
        {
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
        /// <summary>
        /// The images follow the stage and the error; they are read on the screen's thread.
        /// </summary>
        public object StageImage { get { return stage.HasValue ? GetStageImage(stage.Value) : null; } }
        public object StageSelectedImage { get { return stage.HasValue ? GetStageImage(stage.Value, true) : null; } }
        public object ErrorImage { get { return Error == null ? null : GetErrorImage(); } }
        /// <summary>
        /// Holds the raw stage value that the image getters switch on, while Stage holds only its
        /// display text.
        /// </summary>
        private ProcessingFileStage? stage;
        /// <summary>
        /// Blanked when the download data it named is mapped to another row.
        /// </summary>
        public String ProcessingData { get; set; }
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

        public String GetFullFileName()
        {
            // Folder "D:\Video" and FileName "a.mp4" give "D:\Video\a.mp4"; a null Folder formats
            // as empty, so the result starts with a backslash.
            return String.Format("{0}\\{1}", Folder, FileName);
        }

        /// <summary>
        /// Shows the state of the download's stage that the business layer reported last.
        /// </summary>
        public void SetProcessingData(VideoFileProcessingData processingData, string folder, string fileName, TimeSpan? duration)
        {
            Folder = folder;
            FileName = fileName;
            Duration = duration;
            Progress = processingData.GetPercent();
            Status = GetStatusDescription(processingData.Status);
            CanStart = GetCanStartFromStatus(processingData.Status);
            CanStop = GetCanStopFromStatus(processingData.Status);
            stage = processingData.Stage;
            Stage = GetStageDescription(processingData.Stage);
            // An empty error string is stored as null, so ErrorImage appears only when there is a
            // real message.
            Error = String.IsNullOrEmpty(processingData.Error) ? null : processingData.Error;
            UseSpeedCalculation = processingData.UseSpeedCalculation;
            Size = processingData.Size;
            ProcessedSize = processingData.ProcessedSize;
            ElapsedTime = processingData.ElapsedTime;
            EstimatedTime = processingData.GetRemainedTime();
            Speed = processingData.GetSpeedInBytesPerSecond();
            // Status, Speed and the stage images are left out of this list. Status and the images
            // follow from AfterPropertyChanged when CanStart, CanStop and Stage are announced.
            // Speed and EstimatedTime follow from Size, ProcessedSize and ElapsedTime only when
            // speed calculation is off.
            foreach (var propertyName in new[] { "Folder", "FileName", "Duration", "Progress", "CanStart", "CanStop", "Stage", "Error", "Size", "ProcessedSize", "ElapsedTime", "EstimatedTime" })
                NotifyPropertyChanged(propertyName);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// The row of a download, with the commands that act on it.
        /// </summary>
        public static ProcessingFileViewModel GetInstance(ProcessingFile processingFile)
        {
            // downloadData is null when the file holds no Download stage data; Url and Quality
            // then stay null.
            var downloadData = processingFile.GetProcessingDataByStage<DownloadData>(ProcessingFileStage.Download);
            var row = new ProcessingFileViewModel
            {
                ID = processingFile.ID,
                Value = processingFile,
                CreatedDate = processingFile.CreatedDateUTC.ToLocalTime(),
                Url = downloadData == null ? null : downloadData.Url,
                Quality = downloadData == null ? null : (int?)downloadData.VideoQuality,
                Description = processingFile.Description
            };
            // The shown state comes from the active stage's data, which need not be the Download
            // data read above.
            row.SetProcessingData(processingFile.GetActiveProcessingData(), processingFile.TargetFileFolder, processingFile.TargetFileName, processingFile.FileDuration);

            // Start and Stop are enabled from the row's CanStart and CanStop as they stand at the
            // moment they are asked, so they follow later SetProcessingData calls. The other
            // commands wired here are always enabled.
            row.DownloadControlStartCommand = new CommandAdapter(new DownloadControlStartCommand<ProcessingFileViewModel> { ViewModel = row }, parameter => row.CanStart);
            row.DownloadControlStopCommand = new CommandAdapter(new DownloadControlStopCommand<ProcessingFileViewModel> { ViewModel = row }, parameter => row.CanStop);
            row.DownloadControlPreviewCommand = new CommandAdapter(new DownloadControlPreviewCommand<ProcessingFileViewModel> { ViewModel = row }, parameter => true);
            row.DownloadControlOpenFolderCommand = new CommandAdapter(new DownloadControlOpenFolderCommand<ProcessingFileViewModel> { ViewModel = row }, parameter => true);
            row.DownloadControlBrowseCommand = new CommandAdapter(new DownloadControlBrowseCommand<ProcessingFileViewModel> { ViewModel = row }, parameter => true);
            row.DownloadControlRemoveCommand = new CommandAdapter(new DownloadControlRemoveCommand<ProcessingFileViewModel> { ViewModel = row }, parameter => true);
            return row;
        }

        /// <summary>
        /// A null status counts as the enum's default value, Started, so a download still waiting
        /// in the queue is not startable; a paused, stopped or faulted one is.
        /// </summary>
        public static bool GetCanStartFromStatus(ProcessingStatus? status)
        {
            if (status.GetValueOrDefault() == ProcessingStatus.Paused ||
                status.GetValueOrDefault() == ProcessingStatus.Stopped ||
                status.GetValueOrDefault() == ProcessingStatus.Faulted)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Anything other than Stopped, including null, may be stopped, so stopping is
        /// offered even for ended items.
        /// </summary>
        public static bool GetCanStopFromStatus(ProcessingStatus? status)
        {
            if (status.GetValueOrDefault() != ProcessingStatus.Stopped)
            {
                return true;
            }
            return false;
        }

        public static String GetStatusDescription(ProcessingStatus? status)
        {
            // For example, Paused gives "Paused", and null gives an empty string.
            return status.HasValue ? status.ToString() : "";
        }

        public static String GetStageDescription(ProcessingFileStage stage)
        {
            // Download has its own text, Merge and Encode share one post-processing text, and any
            // other stage shows its enum name.
            switch (stage)
            {
                case ProcessingFileStage.Download:
                    return "Загрузка...";
                case ProcessingFileStage.Merge:
                case ProcessingFileStage.Encode:
                    return "Постобработка...";
                default:
                    return stage.ToString();
            }
        }

        /// <summary>
        /// A stage other than Download, Merge or Encode has no image and returns null, so
        /// StageImage is null for it as well.
        /// </summary>
        public static BitmapImage GetStageImage(ProcessingFileStage stage, Boolean useSelectedImage = false)
        {
            switch (stage)
            {
                case ProcessingFileStage.Download:
                    return useSelectedImage ? Localizator.LocalizateImage(Localizator.CreateImage("StageDownloadingVideoSelectedImage")) : Localizator.LocalizateImage(Localizator.CreateImage("StageDownloadingImage"));
                case ProcessingFileStage.Merge:
                case ProcessingFileStage.Encode:
                    return useSelectedImage ? Localizator.LocalizateImage(Localizator.CreateImage("StagePostProcessingSelectedImage")) : Localizator.LocalizateImage(Localizator.CreateImage("StagePostProcessingImage"));
                default:
                    return null;
            }
        }

        public static BitmapImage GetErrorImage()
        {
            return Localizator.LocalizateImage(Localizator.CreateImage("Error"));
        }

        #endregion

        /// <summary>
        /// The derived properties have no setters, so their change notices are raised here whenever
        /// a value they depend on is announced.
        /// </summary>
        protected override void AfterPropertyChanged(PropertyChangedEventArgs args)
        {
            base.AfterPropertyChanged(args);

            String propName = args.PropertyName;

            // With speed calculation off, a size change also announces Speed; with it on, Speed is
            // announced by neither this branch nor SetProcessingData.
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
                NotifyPropertyChanged(AppHelper.GetPropertyName(this, vm => vm.StageImage));
                NotifyPropertyChanged(AppHelper.GetPropertyName(this, vm => vm.StageSelectedImage));
            }
            else if (propName.Equals(AppHelper.GetPropertyName(this, vm => vm.Error)))
            {
                NotifyPropertyChanged(AppHelper.GetPropertyName(this, vm => vm.ErrorImage));
            }
            else if (propName.Equals(AppHelper.GetPropertyName(this, vm => vm.CanStart)))
            {
                // Status is never announced on its own; it reaches the screen whenever CanStart or
                // CanStop is announced, which SetProcessingData always does.
                NotifyPropertyChanged(AppHelper.GetPropertyName(this, vm => vm.Status));
            }
            else if (propName.Equals(AppHelper.GetPropertyName(this, vm => vm.CanStop)))
            {
                NotifyPropertyChanged(AppHelper.GetPropertyName(this, vm => vm.Status));
            }
        }
    }
}
