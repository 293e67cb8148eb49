using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;
using TORMENEX.GUI.ViewModels;
using TORMENEX.GUI.Services;
using TORMENEX.GUI.Abstract;
using TORMENEX.VideoDownloader.ViewModels.RecentUrls;
using TORMENEX.VideoDownloader.ViewModels.Settings;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.IE;
using TORMENEX.VideoDownloader.BLL.Events;
using TORMENEX.VideoDownloader.Model;
using TORMENEX.VideoDownloader.ViewModels.Downloads;
using TORMENEX.VideoDownloader.Model.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using TORMENEX.Common.Utils;

namespace TORMENEX.VideoDownloader.ViewModels
{
    /// <summary>
    /// View model behind the settings dialog; fields are plain auto-style storage with no change
    /// notification, so the view reads values when it binds rather than tracking later edits.
    /// </summary>
    public class SettingsViewModel : ViewModel, IDialogViewModel, IViewModelWithRequiredFields
    {
        #region Commands
        public ICommand OKCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand TestInternetConnectionCommand { get; set; }
        public ICommand AddPresetCommand { get; set; }
        public ICommand DefaultPresetCommand { get; set; }        
        public ICommand DeletePresetCommand { get; set; }
        public ICommand EditPresetCommand { get; set; }
        public ICommand MoveDownPresetCommand { get; set; }
        public ICommand MoveUpPresetCommand { get; set; }
        public ICommand ResetAllPresetCommand { get; set; }
        public ICommand ResetPresetCommand { get; set; }        
        #endregion

        #region Properties
        public DefaultVideoQualityViewModel DefaultVideoQuality { get; set; }

        private DefaultVideoQualityCollectionViewModel defaultVideoQualities;
        public DefaultVideoQualityCollectionViewModel DefaultVideoQualities { get { return defaultVideoQualities; } set { defaultVideoQualities = value; } }

        private bool ifFileExistsPromptMe;
        public bool IfFileExistsPromptMe { get { return ifFileExistsPromptMe; } set { ifFileExistsPromptMe = value; } }

        private bool ifFileExistsAllwaysGenerateNewName;
        public bool IfFileExistsAllwaysGenerateNewName { get { return ifFileExistsAllwaysGenerateNewName; } set { ifFileExistsAllwaysGenerateNewName = value; } }

        private bool ifFileExistsAllwaysOverwrite;
        public bool IfFileExistsAllwaysOverwrite { get { return ifFileExistsAllwaysOverwrite; } set { ifFileExistsAllwaysOverwrite = value; } }

        private string defaultFolderToSaveDownloads;
        public string DefaultFolderToSaveDownloads { get { return defaultFolderToSaveDownloads; } set { defaultFolderToSaveDownloads = value; } }

        private bool saveRecentUrls;
        public bool SaveRecentUrls { get { return saveRecentUrls; } set { saveRecentUrls = value; } }

        private bool saveRecentFolders;
        public bool SaveRecentFolders { get { return saveRecentFolders; } set { saveRecentFolders = value; } }

        private bool saveRecentSearchKeywords;        
        public bool SaveRecentSearchKeywords { get { return saveRecentSearchKeywords; } set { saveRecentSearchKeywords = value; } }        

        /// <summary>
        /// Nullable so the checkbox can show a third, indeterminate state as well as on and off.
        /// </summary>
        private bool? enableIEExtension;
        /// <summary>
        /// This auto-property does not use the enableIEExtension field above; reads and writes go
        /// to a separate hidden backing field.
        /// </summary>
        public bool? EnableIEExtension { get; set; }
        
        /// <summary>
        /// Inverse of IsAdministrator, exposed so the view can bind to it directly without a value
        /// converter.
        /// </summary>
        public bool IsNotAdministrator { get { return !IsAdministrator; } }
        /// <summary>
        /// Calls WinAPI.IsUserAnAdmin on every read, so the result is not cached and reflects the
        /// current process token each time.
        /// </summary>
        public bool IsAdministrator { get { return WinAPI.IsUserAnAdmin(); } }               
        
        private bool? enableFirefoxExtension;
        /// <summary>
        /// Like EnableIEExtension, this auto-property has its own hidden backing field, separate
        /// from enableFirefoxExtension.
        /// </summary>
        public bool? EnableFirefoxExtension { get; set; }

        private bool enableChromeExtension;
        public bool EnableChromeExtension { get { return enableChromeExtension; } set { enableChromeExtension = value; } }
        
        private bool directInternetConnection;
        public bool DirectInternetConnection { get { return directInternetConnection; } set { directInternetConnection = value; } }

        private bool manualProxyConfiguration;
        public bool ManualProxyConfiguration { get { return manualProxyConfiguration; } set { manualProxyConfiguration = value; } }

        private string proxyServer;
        public string ProxyServer { get { return proxyServer; } set { proxyServer = value; } }

        /// <summary>
        /// Kept as text so whatever the user typed can be bound and checked before any conversion
        /// to a number.
        /// </summary>
        private string proxyPort;
        public string ProxyPort { get { return proxyPort; } set { proxyPort = value; } }        

        private string proxyUser;
        public string ProxyUser { get { return proxyUser; } set { proxyUser = value; } }

        private string proxyPassword;
        public string ProxyPassword { get { return proxyPassword; } set { proxyPassword = value; } }

        /// <summary>
        /// Stored as a string for the same reason; it is not parsed or range-checked here.
        /// </summary>
        private string maximumNumberOfSimultaneousDownloads;
        public string MaximumNumberOfSimultaneousDownloads { get { return maximumNumberOfSimultaneousDownloads; } set { maximumNumberOfSimultaneousDownloads = value; } }

        private bool doubleClickSearchResultOpenOriginalWebPage;
        public bool DoubleClickSearchResultOpenOriginalWebPage { get { return doubleClickSearchResultOpenOriginalWebPage; } set { doubleClickSearchResultOpenOriginalWebPage = value; } }
        
        private bool doubleClickSearchDownloadVideo;
        public bool DoubleClickSearchDownloadVideo { get { return doubleClickSearchDownloadVideo; } set { doubleClickSearchDownloadVideo = value; } }        

        private bool doubleClickSearchPreviewVideo;
        public bool DoubleClickSearchPreviewVideo { get { return doubleClickSearchPreviewVideo; } set { doubleClickSearchPreviewVideo = value; } }

        private bool doubleClickSearchPlayVideo;
        public bool DoubleClickSearchPlayVideo { get { return doubleClickSearchPlayVideo; } set { doubleClickSearchPlayVideo = value; } }

        private MediaFormatsAndPresetsViewModel mediaFormatsAndPresets;
        /// <summary>
        /// Read-only; the presets sub-model can only be replaced from inside this class.
        /// </summary>
        public MediaFormatsAndPresetsViewModel MediaFormatsAndPresets { get { return mediaFormatsAndPresets; } }

        private bool checkForUpdatesAutomatically;
        public bool CheckForUpdatesAutomatically { get { return checkForUpdatesAutomatically; } set { checkForUpdatesAutomatically = value; } }

        public UpdatePeriodViewModel CheckForUpdatePeriod { get; set; }

        private UpdatePeriodCollectionViewModel checkForUpdatePeriods;
        public UpdatePeriodCollectionViewModel CheckForUpdatePeriods { get { return checkForUpdatePeriods; } set { checkForUpdatePeriods = value; } }
        #endregion        

        public string Error { get; set; }

        /// <summary>
        /// Only the save folder is required: null or empty blocks completion, while any non-empty
        /// text, even whitespace, passes this check.
        /// </summary>
        public bool AreRequiredFieldsNotFilled
        {
            get { return String.IsNullOrEmpty(DefaultFolderToSaveDownloads); }
        }

        /// <summary>
        /// Private setter, so only this class assigns the About model.
        /// </summary>
        public AboutViewModel About { get; private set; }


        #region Constructors
        public SettingsViewModel()
        {
        }
        #endregion

        /// <summary>
        /// Handler for changes raised by the presets sub-model; the body is empty, so subscribing
        /// to it has no effect.
        /// </summary>
        private void mediaFormatsAndPresetsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }    
}
