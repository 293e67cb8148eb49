using System;
using System.Collections.Generic;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.ViewModels;
using System.Windows.Input;
using TORMENEX.VideoDownloader.ViewModels.DownloadTask;
using System.Threading;

namespace TORMENEX.VideoDownloader.ViewModels
{
    /// <summary>
    /// View model for dialogs
    /// </summary>
    public class DownloadTaskViewModel : ViewModel, IDialogViewModel, IViewModelWithRequiredFields
    {
        #region Fields
        string _SourceType;
        string _SourceValue;
        ViewModelSelector _SourceQuality;
        bool _ShouldHideSourceQuality;
        bool _ShouldConvertToFormat;
        ViewModelSelector _TargetFormat;
        ViewModelSelector _TargetPreset;
        string _DestinationFolder;
        bool _ShouldDownloadLater;
        string _Error;
        DownloadTaskUriViewModel[] _DetectedUris;

        ICommand _ShowFormatSettingsCommand;
        ICommand _OKCommand;
        ICommand _CancelCommand;
        #endregion
          
        #region Properties

        /// <summary>
        /// Source type
        /// </summary>
        public string SourceType
        {
            get { return _SourceType; }
            set { _SourceType = value; }
        }

        /// <summary>
        /// Source value
        /// </summary>
        public string SourceValue
        {
            get { return _SourceValue; }
            set { _SourceValue = value; }
        }

        /// <summary>
        /// Source quality
        /// </summary>
        public ViewModelSelector SourceQuality
        {
            get { return _SourceQuality; }
            set { _SourceQuality = value; }
        }

        /// <summary>
        /// Should hide source quality
        /// </summary>
        public bool ShouldHideSourceQuality
        {
            get { return _ShouldHideSourceQuality; }
            set { _ShouldHideSourceQuality = value; }
        }

        /// <summary>
        /// Should convert to format
        /// </summary>
        public bool ShouldConvertToFormat
        {
            get { return _ShouldConvertToFormat; }
            set { _ShouldConvertToFormat = value; }
        }

        /// <summary>
        /// Target format
        /// </summary>
        public ViewModelSelector TargetFormat 
        {
            get { return _TargetFormat; }
            private set { _TargetFormat = value; }
        }

        /// <summary>
        /// Target preset
        /// </summary>
        public ViewModelSelector TargetPreset
        {
            get { return _TargetPreset; }
            private set { _TargetPreset = value; }
        }

        /// <summary>
        /// Is not format and preset selected
        /// </summary>
        public bool IsNotFormatAndPresetSelected
        {
            // True only when neither list has a choice.
            get { return TargetFormat.SelectedItem == null && TargetPreset.SelectedItem == null; }
        }

        /// <summary>
        /// Destination folder
        /// </summary>
        public string TargetFolder
        {
            get { return _DestinationFolder; }
            set { _DestinationFolder = value; }
        }

        /// <summary>
        /// Should download later
        /// </summary>
        public bool ShouldDownloadLater
        {
            get { return _ShouldDownloadLater; }
            set { _ShouldDownloadLater = value; }
        }

        /// <summary>
        /// Error
        /// </summary>
        public string Error
        {
            get { return _Error; }
            set { _Error = value; }
        }

        /// <summary>
        /// Check for errors in required fields
        /// </summary>
        public bool AreRequiredFieldsNotFilled
        {
            get
            {

                // A task can start only when source type and value are set, a quality is chosen
                // unless hidden, and a format and preset are chosen when conversion is.
                return String.IsNullOrEmpty(SourceType) ||
                                String.IsNullOrEmpty(SourceValue) ||
                                (ShouldHideSourceQuality == false && (SourceQuality == null || SourceQuality.SelectedItem == null)) ||
                                (ShouldConvertToFormat == true && ((TargetFormat != null && TargetFormat.SelectedItem == null || TargetPreset != null && TargetPreset.SelectedItem == null)));

            }
        }

        /// <summary>
        /// Detected URIs
        /// </summary>
        public DownloadTaskUriViewModel[] DetectedUris
        {
            get { return _DetectedUris; }
            set { _DetectedUris = value; }
        }


        /// <summary>
        /// Command show format settings
        /// </summary>
        public ICommand ShowFormatSettingsCommand
        {
            get { return _ShowFormatSettingsCommand; }
            set { _ShowFormatSettingsCommand = value; }
        }

        /// <summary>
        /// Command ok
        /// </summary>
        public ICommand OKCommand
        {
            get { return _OKCommand; }
            set { _OKCommand = value; }
        }

        /// <summary>
        /// Command cancel
        /// </summary>
        public ICommand CancelCommand
        {
            get { return _CancelCommand; }
            set { _CancelCommand = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public DownloadTaskViewModel()
        {
            // The loaders are public fields that the presenter sets; the format and preset lists
            // load through them, and the presets follow the chosen format.
            this.SourceQuality = new ViewModelSelector();
            this.TargetFormat = new ViewModelSelector((filter, token) => FormatsLoader(filter, token));
            this.TargetPreset = new ViewModelSelector((filter, token) => PresetsLoader(filter, token));
            this.TargetFormat.PropertyChanged += TargetFormat_PropertyChanged;
        }
        #endregion

        #region Loaders 和 事件处理器

        /// <summary>
        /// Formats loader
        /// </summary>
        public Func<string, CancellationToken, IEnumerable<ViewModelCollectionItem>> FormatsLoader;

        /// <summary>
        /// Presets loader
        /// </summary>
        public Func<string, CancellationToken, IEnumerable<ViewModelCollectionItem>> PresetsLoader;

        #endregion

        #region 容器值更改事件处理程序

        /// <summary>
        /// Target format property value changed event handler: the presets of the chosen format
        /// replace the list, with none chosen.
        /// </summary>
        void TargetFormat_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem")
            {
                TargetPreset.SelectedItem = null;
                ((ViewModelCollectionWithDataLoader)TargetPreset.CollectionItems).Load();
            }
        }

        #endregion
    }
}
