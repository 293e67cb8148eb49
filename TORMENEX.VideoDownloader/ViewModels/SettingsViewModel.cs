/*
 * Holds every editable value of the settings dialog as a private field plus a property whose
 * setter stores the value and raises PropertyChanged with the property's own name. Commands are
 * public settable properties that this class never creates, so the code that builds this object
 * has to assign them. The constructor takes an AboutViewModel and creates the three child view
 * models. The quality and period lists keep setters that notify, while the formats-and-presets
 * view model is get-only. Required-field state is derived from the download folder, and
 * administrator status is queried through WinAPI on each read.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml.Schema;
using TORMENEX.GUI.ViewModels;
using TORMENEX.GUI.Abstract;
using TORMENEX.VideoDownloader.ViewModels.Settings;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.IE;
using TORMENEX.VideoDownloader.Model;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

namespace TORMENEX.VideoDownloader.ViewModels
{
    /// <summary>
    /// View model behind the settings dialog; each setter raises its change, so the view shows
    /// the values that loading or cancelling puts back.
    /// </summary>
    public class SettingsViewModel : ViewModel, IDialogViewModel, IViewModelWithRequiredFields
    {
        #region Commands
        /// <summary>
        /// Each command is assigned nowhere in this class, so it stays null until another part of
        /// the program sets it.
        /// </summary>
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
        private DefaultVideoQualityViewModel defaultVideoQuality;
        /// <summary>
        /// The selected item from DefaultVideoQualities; the setter does no comparison, so it
        /// raises PropertyChanged even when the same value is assigned again.
        /// </summary>
        public DefaultVideoQualityViewModel DefaultVideoQuality { get { return defaultVideoQuality; } set { defaultVideoQuality = value; RaisePropertyChanged("DefaultVideoQuality"); } }

        private DefaultVideoQualityCollectionViewModel defaultVideoQualities;
        public DefaultVideoQualityCollectionViewModel DefaultVideoQualities { get { return defaultVideoQualities; } set { defaultVideoQualities = value; RaisePropertyChanged("DefaultVideoQualities"); } }

        /// <summary>
        /// These three flags are the choices for an existing target file, and nothing here keeps
        /// them mutually exclusive, so setting one leaves the other two as they were.
        /// </summary>
        private bool ifFileExistsPromptMe;
        public bool IfFileExistsPromptMe { get { return ifFileExistsPromptMe; } set { ifFileExistsPromptMe = value; RaisePropertyChanged("IfFileExistsPromptMe"); } }

        private bool ifFileExistsAllwaysGenerateNewName;
        public bool IfFileExistsAllwaysGenerateNewName { get { return ifFileExistsAllwaysGenerateNewName; } set { ifFileExistsAllwaysGenerateNewName = value; RaisePropertyChanged("IfFileExistsAllwaysGenerateNewName"); } }

        private bool ifFileExistsAllwaysOverwrite;
        public bool IfFileExistsAllwaysOverwrite { get { return ifFileExistsAllwaysOverwrite; } set { ifFileExistsAllwaysOverwrite = value; RaisePropertyChanged("IfFileExistsAllwaysOverwrite"); } }

        private string defaultFolderToSaveDownloads;
        /// <summary>
        /// AreRequiredFieldsNotFilled is derived from this value, but this setter raises only
        /// "DefaultFolderToSaveDownloads" and no change for the derived property.
        /// </summary>
        public string DefaultFolderToSaveDownloads { get { return defaultFolderToSaveDownloads; } set { defaultFolderToSaveDownloads = value; RaisePropertyChanged("DefaultFolderToSaveDownloads"); } }

        private bool saveRecentUrls;
        public bool SaveRecentUrls { get { return saveRecentUrls; } set { saveRecentUrls = value; RaisePropertyChanged("SaveRecentUrls"); } }

        private bool saveRecentFolders;
        public bool SaveRecentFolders { get { return saveRecentFolders; } set { saveRecentFolders = value; RaisePropertyChanged("SaveRecentFolders"); } }

        private bool saveRecentSearchKeywords;        
        public bool SaveRecentSearchKeywords { get { return saveRecentSearchKeywords; } set { saveRecentSearchKeywords = value; RaisePropertyChanged("SaveRecentSearchKeywords"); } }        

        /// <summary>
        /// Nullable, so null is a possible value besides true and false, unlike
        /// EnableChromeExtension, which is a plain bool.
        /// </summary>
        private bool? enableIEExtension;
        /// <summary>
        /// Reads and writes the enableIEExtension field above, and raises its change.
        /// </summary>
        public bool? EnableIEExtension { get { return enableIEExtension; } set { enableIEExtension = value; RaisePropertyChanged("EnableIEExtension"); } }
        
        /// <summary>
        /// Both are computed on every read by calling WinAPI.IsUserAnAdmin and raise no change
        /// event; IsNotAdministrator is the negation, for bindings that need the inverse.
        /// </summary>
        public bool IsNotAdministrator { get { return !IsAdministrator; } }
        public bool IsAdministrator { get { return WinAPI.IsUserAnAdmin(); } }               
        
        private bool? enableFirefoxExtension;
        /// <summary>
        /// Like EnableIEExtension, it reads and writes the enableFirefoxExtension field above.
        /// </summary>
        public bool? EnableFirefoxExtension { get { return enableFirefoxExtension; } set { enableFirefoxExtension = value; RaisePropertyChanged("EnableFirefoxExtension"); } }

        private bool enableChromeExtension;
        public bool EnableChromeExtension { get { return enableChromeExtension; } set { enableChromeExtension = value; RaisePropertyChanged("EnableChromeExtension"); } }
        
        private bool directInternetConnection;
        /// <summary>
        /// The direct and manual proxy flags are stored independently, so setting one does not
        /// clear the other.
        /// </summary>
        public bool DirectInternetConnection { get { return directInternetConnection; } set { directInternetConnection = value; RaisePropertyChanged("DirectInternetConnection"); } }

        private bool manualProxyConfiguration;
        public bool ManualProxyConfiguration { get { return manualProxyConfiguration; } set { manualProxyConfiguration = value; RaisePropertyChanged("ManualProxyConfiguration"); } }

        private string proxyServer;
        public string ProxyServer { get { return proxyServer; } set { proxyServer = value; RaisePropertyChanged("ProxyServer"); } }

        private string proxyPort;
        /// <summary>
        /// The port is kept as text exactly as given, with no parsing or range check here, so
        /// "8080" and "abc" are both stored unchanged.
        /// </summary>
        public string ProxyPort { get { return proxyPort; } set { proxyPort = value; RaisePropertyChanged("ProxyPort"); } }        

        private string proxyUser;
        public string ProxyUser { get { return proxyUser; } set { proxyUser = value; RaisePropertyChanged("ProxyUser"); } }

        private string proxyPassword;
        public string ProxyPassword { get { return proxyPassword; } set { proxyPassword = value; RaisePropertyChanged("ProxyPassword"); } }

        private string maximumNumberOfSimultaneousDownloads;
        /// <summary>
        /// Also a string; an empty or non-numeric value is accepted here, and converting it to a
        /// number is left to whoever reads it.
        /// </summary>
        public string MaximumNumberOfSimultaneousDownloads { get { return maximumNumberOfSimultaneousDownloads; } set { maximumNumberOfSimultaneousDownloads = value; RaisePropertyChanged("MaximumNumberOfSimultaneousDownloads"); } }

        private bool doubleClickSearchResultOpenOriginalWebPage;
        /// <summary>
        /// Four double-click actions for search results, each an independent flag with no
        /// exclusivity enforced in this class.
        /// </summary>
        public bool DoubleClickSearchResultOpenOriginalWebPage { get { return doubleClickSearchResultOpenOriginalWebPage; } set { doubleClickSearchResultOpenOriginalWebPage = value; RaisePropertyChanged("DoubleClickSearchResultOpenOriginalWebPage"); } }
        
        private bool doubleClickSearchDownloadVideo;
        public bool DoubleClickSearchDownloadVideo { get { return doubleClickSearchDownloadVideo; } set { doubleClickSearchDownloadVideo = value; RaisePropertyChanged("DoubleClickSearchDownloadVideo"); } }        

        private bool doubleClickSearchPreviewVideo;
        public bool DoubleClickSearchPreviewVideo { get { return doubleClickSearchPreviewVideo; } set { doubleClickSearchPreviewVideo = value; RaisePropertyChanged("DoubleClickSearchPreviewVideo"); } }

        private bool doubleClickSearchPlayVideo;
        public bool DoubleClickSearchPlayVideo { get { return doubleClickSearchPlayVideo; } set { doubleClickSearchPlayVideo = value; RaisePropertyChanged("DoubleClickSearchPlayVideo"); } }

        private MediaFormatsAndPresetsViewModel mediaFormatsAndPresets;
        /// <summary>
        /// Get-only and set once in the constructor, so bindings to MediaFormatsAndPresets never
        /// see the object replaced.
        /// </summary>
        public MediaFormatsAndPresetsViewModel MediaFormatsAndPresets { get { return mediaFormatsAndPresets; } }

        private bool checkForUpdatesAutomatically;
        public bool CheckForUpdatesAutomatically { get { return checkForUpdatesAutomatically; } set { checkForUpdatesAutomatically = value; RaisePropertyChanged("CheckForUpdatesAutomatically"); } }

        private UpdatePeriodViewModel checkForUpdatePeriod;
        public UpdatePeriodViewModel CheckForUpdatePeriod { get { return checkForUpdatePeriod; } set { checkForUpdatePeriod = value; RaisePropertyChanged("CheckForUpdatePeriod"); } }

        private UpdatePeriodCollectionViewModel checkForUpdatePeriods;
        public UpdatePeriodCollectionViewModel CheckForUpdatePeriods { get { return checkForUpdatePeriods; } set { checkForUpdatePeriods = value; RaisePropertyChanged("CheckForUpdatePeriods"); } }
        #endregion        

        /// <summary>
        /// A plain auto-property that raises no change event; nothing in this class writes it.
        /// </summary>
        public string Error { get; set; }

        public bool AreRequiredFieldsNotFilled
        {
            // Null or "" gives true, while any other text, even a single space, gives false.
            get { return String.IsNullOrEmpty(DefaultFolderToSaveDownloads); }
        }

        public AboutViewModel About { get; private set; }


        #region Constructors
        /// <summary>
        /// The lists are made here and only refilled later, so the view keeps the ones it bound.
        /// </summary>
        public SettingsViewModel(AboutViewModel about)
        {
            // The about view model is taken from the argument as given, and a null argument is
            // stored as is.
            About = about;
            // Fields are set directly rather than through the properties, so no PropertyChanged is
            // raised while the object is being built.
            defaultVideoQualities = new DefaultVideoQualityCollectionViewModel();
            checkForUpdatePeriods = new UpdatePeriodCollectionViewModel();
            mediaFormatsAndPresets = new MediaFormatsAndPresetsViewModel();
        }
        #endregion

        private void mediaFormatsAndPresetsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }    
}
