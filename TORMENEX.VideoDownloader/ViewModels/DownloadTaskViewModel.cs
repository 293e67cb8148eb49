/*
 * Backs the dialog that describes one download task: a source type and value, an optional quality,
 * an optional conversion to a target format and preset, a target folder, and the dialog commands.
 * The format and preset selectors fetch their items through the public FormatsLoader and
 * PresetsLoader delegates. By default these read the application settings for the current
 * SourceType and DetectedUris. Choosing a format narrows the preset list to compatible presets,
 * and choosing a preset narrows the format list, but only while SourceQuality is null or its
 * SelectedIndex is at most 0. For a YouTube source, choosing a quality while both targets sit at
 * the placeholder resets both lists to just that placeholder.
 */
using System;
using System.Collections.Generic;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.ViewModels;
using System.Text.RegularExpressions;
using System.Windows.Input;
using TORMENEX.VideoDownloader.Models.AppSettings;
using System.Linq;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.ViewModels.Settings;
using TORMENEX.VideoDownloader.ViewModels.DownloadTask;
using System.Threading;
using System.Windows;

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
        string _TargetFolder;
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
            // Index 0 is the "<not selected>" placeholder that every list rebuild in the handlers
            // puts first. Both selectors are created in the constructor and have private setters,
            // so they are not null here.
            get { return TargetFormat.SelectedIndex==0 && TargetPreset.SelectedIndex == 0; }
        }

        /// <summary>
        /// Destination folder
        /// </summary>
        public string TargetFolder
        {
            get { return _TargetFolder; }
            set { _TargetFolder = value; }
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
            // Because && binds tighter than ||, each selector test in the last clause stands on
            // its own. A null TargetFormat or TargetPreset counts as filled. For example, with
            // conversion on, TargetFormat null and a valid TargetPreset, the last clause is false.
            get
            {

                // A task can start only when source type and value are set, quality is valid
                // unless hidden, and format and preset are valid when conversion is chosen.
                return String.IsNullOrEmpty(SourceType) ||
                                String.IsNullOrEmpty(SourceValue) ||
                                (ShouldHideSourceQuality == false && (SourceQuality == null || SourceQuality.IsValidValueForDownload == false)) ||
                                (ShouldConvertToFormat && ((TargetFormat != null && TargetFormat.IsValidValueForDownload == false || TargetPreset != null && TargetPreset.IsValidValueForDownload == false)));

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
            // These defaults can be replaced through the public fields after construction. The
            // selector lambdas below read the fields each time they run, so a replacement takes
            // effect on the next load.
            this.FormatsLoader = DataLoaderForFormats;
            this.PresetsLoader = DataLoaderForPresets;




            // The lists load through the loader fields as they are when a list loads.
            this.SourceQuality = new ViewModelSelector();
            this.TargetFormat = new ViewModelSelector((filter, token) => FormatsLoader(filter, token));
            this.TargetPreset = new ViewModelSelector((filter, token) => PresetsLoader(filter, token));
            // Each handler reacts only to SelectedIndex changes. This wiring is what links
            // quality, format and preset choices to one another.
            this.SourceQuality.PropertyChanged += SourceQuality_PropertyChanged;
            this.TargetFormat.PropertyChanged += TargetFormat_PropertyChanged;
            this.TargetPreset.PropertyChanged += TargetPreset_PropertyChanged;
        }
        #endregion

        #region Loaders 和 事件处理器

        /// <summary>
        /// Formats loader
        /// </summary>
        public Func<string, CancellationToken, IEnumerable<ViewModelCollectionItem>> FormatsLoader;

        /// <summary>
        /// 格式加载器
        /// </summary>
        private IEnumerable<ViewModelCollectionItem> DataLoaderForFormats(string loaderFilter, CancellationToken cancellationToken)
        {
            // The result depends only on SourceType and DetectedUris as they are at call time. The
            // filter text and the cancellation token are not consulted.
            var displayItems = AppSettingsManager.Instance.LoadFormatsCollection(SourceType, DetectedUris);
            if (displayItems != null && displayItems.Length > 0)
            {
                // DisplayValue goes into both the first constructor argument and Value, matching
                // the placeholder's ("0", "<not selected>") shape. The handlers later parse Value
                // as an integer and look it up by DisplayValue.
                return displayItems.Select(item => new ViewModelCollectionItem(item.DisplayValue, item.Name) { Value = item.DisplayValue });
            }
            // A missing or empty collection yields null rather than an empty sequence.
            return null;
        }

        /// <summary>
        /// Presets loader
        /// </summary>
        public Func<string, CancellationToken, IEnumerable<ViewModelCollectionItem>> PresetsLoader;

        /// <summary>
        /// 预置加载器
        /// </summary>
        private IEnumerable<ViewModelCollectionItem> DataLoaderForPresets(string loaderFilter, CancellationToken cancellationToken)
        {
            // Same scheme as the format loader, but it reads the presets collection. A missing or
            // empty collection again yields null.
            var displayItems = AppSettingsManager.Instance.LoadPresetsCollection(SourceType, DetectedUris);
            if (displayItems != null && displayItems.Length > 0)
            {
                return displayItems.Select(item => new ViewModelCollectionItem(item.DisplayValue, item.Name) { Value = item.DisplayValue });
            }
            return null;
        }

        #endregion

        #region 容器值更改事件处理程序

        /// <summary>
        /// Source quality property value changed event handler
        /// </summary>
        void SourceQuality_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The second if has no braces around it, so it is the whole body of this one. The
            // reset runs only for a SelectedIndex change, with a quality chosen (index above -1),
            // on a "YouTube" source.
            if(e.PropertyName=="SelectedIndex")
            if (SourceQuality != null && SourceQuality.SelectedIndex > -1 && SourceType == "YouTube")
            {
                // A format or preset the user already picked survives a quality change. Only when
                // both are at the placeholder are the lists cut back to that single item.
                if (TargetPreset.SelectedIndex == 0 && TargetFormat.SelectedIndex == 0)
                {
                    TargetFormat.CollectionItems.Clear();
                    TargetFormat.CollectionItems.Add(new ViewModelCollectionItem("0", "<not selected>") { Value = "0" });
                    TargetFormat.CollectionItems.IsReloaded = false;
                    TargetFormat.SelectedIndex = 0;
                    TargetPreset.CollectionItems.Clear();
                    TargetPreset.CollectionItems.Add(new ViewModelCollectionItem("0", "<not selected>") { Value = "0" });
                    TargetPreset.CollectionItems.IsReloaded = false;
                    TargetPreset.SelectedIndex = 0;
                }
            }

        }

        
        /// <summary>
        /// Target format property value changed event handler
        /// </summary>
        void TargetFormat_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedIndex")
            {
                // Cross-filtering is skipped once a quality above index 0 is chosen.
                if (SourceQuality == null || SourceQuality.SelectedIndex <= 0)
                {
                    int selectedFormat;
                    // Index 0 is the placeholder, and a Value that does not parse as an integer
                    // also skips the rebuild. In both cases the code only resets the preset
                    // selection further down. For example, a Value of "3" parses to 3 and is then
                    // matched against a format whose DisplayValue is "3".
                    if (TargetFormat.SelectedIndex > 0 && Int32.TryParse((string)TargetFormat.CollectionItems[TargetFormat.SelectedIndex].Value, out selectedFormat))
                    {
                        var formats = AppSettingsManager.Instance.LoadFormatsCollection(SourceType, DetectedUris);
                        var selectedItem = formats.FirstOrDefault(item => item.DisplayValue == selectedFormat.ToString());

                        // The preset list is rebuilt from scratch with the placeholder first, so
                        // index 0 keeps meaning "<not selected>".
                        TargetPreset.CollectionItems.IsReloaded = false;
                        TargetPreset.CollectionItems.Clear();
                        TargetPreset.CollectionItems.Add(new ViewModelCollectionItem("0", "<not selected>") { Value = "0" });
                        // If no format carries that number, the preset list is left holding only
                        // the placeholder.
                        if (selectedItem != null)
                        {
                            var presets = AppSettingsManager.Instance.LoadPresetsCollection(SourceType, DetectedUris);
                            foreach (var item in presets)
                            {
                                // A preset is kept when both tests pass. First, its UriValue is
                                // "*" or one of its ";"-separated entries, used as a
                                // case-insensitive regex, matches the format's UriValue. Second,
                                // its FormatsSelectorValue is "*" or lists the format number. For
                                // example, UriValue "abc;def" with FormatsSelectorValue "1;3" is
                                // kept for format 3 whose UriValue is "xABCx".
                                if ((item.UriValue == "*" || item.UriValue.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Any(uri => Regex.Match(selectedItem.UriValue, uri, RegexOptions.IgnoreCase).Success))
                                    && (item.FormatsSelectorValue == "*" || item.FormatsSelectorValue.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Contains(selectedFormat.ToString())))
                                {
                                    TargetPreset.CollectionItems.Add(new ViewModelCollectionItem(item.DisplayValue, item.Name) { Value = item.DisplayValue });
                                }
                            }

                        }

                    }
                    // This runs whether or not the list was rebuilt, so every format change sends
                    // the preset selection back to the placeholder.
                    TargetPreset.CollectionItems.IsReloaded = false;
                    TargetPreset.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// 目标适配器的属性值更改事件处理程序
        /// </summary>
        void TargetPreset_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedIndex")
            {
                if (SourceQuality == null || SourceQuality.SelectedIndex <= 0)
                {
                    int selectedPreset;
                    // Mirrors the format handler: the placeholder at index 0 and non-numeric
                    // values go to the else branch below.
                    if (TargetPreset.SelectedIndex > 0 && Int32.TryParse((string)TargetPreset.CollectionItems[TargetPreset.SelectedIndex].Value, out selectedPreset))
                    {
                        var presets = AppSettingsManager.Instance.LoadPresetsCollection(SourceType, DetectedUris);
                        var selectedItem = presets.FirstOrDefault(item => item.DisplayValue == selectedPreset.ToString());
                        // When no preset carries that number, neither list changes.
                        if (selectedItem != null)
                        {
                            var formats = AppSettingsManager.Instance.LoadFormatsCollection(SourceType, DetectedUris);
                            TargetFormat.CollectionItems.IsReloaded = false;
                            TargetFormat.CollectionItems.Clear();
                            TargetFormat.CollectionItems.Add(new ViewModelCollectionItem("0", "<not selected>") { Value = "0" });
                            TargetFormat.CollectionItems.IsReloaded = false;
                            foreach (var item in formats)
                            {
                                // The selected preset's URI patterns are tested against each
                                // format's UriValue. Its selector list must contain the format's
                                // DisplayValue exactly as text, with no integer parse on this
                                // side.
                                if ((selectedItem.UriValue == "*" || selectedItem.UriValue.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Any(uri => Regex.Match(item.UriValue, uri, RegexOptions.IgnoreCase).Success))
                                    && (selectedItem.FormatsSelectorValue == "*" || selectedItem.FormatsSelectorValue.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Contains(item.DisplayValue)))
                                {
                                    TargetFormat.CollectionItems.Add(new ViewModelCollectionItem(item.DisplayValue, item.Name) { Value = item.DisplayValue });
                                }
                            }

                            // After the rebuild only the format selection goes back to the
                            // placeholder, and the chosen preset stays selected.
                            TargetFormat.SelectedIndex = 0;


                        }

                    }
                    else
                    {
                        // With the placeholder or an unparseable value selected, the format list
                        // is left as it was and the preset selection is forced back to index 0.
                        TargetPreset.CollectionItems.IsReloaded = false;
                        TargetPreset.SelectedIndex = 0;
                    }
                }
            }
        }



        #endregion
    }
}
