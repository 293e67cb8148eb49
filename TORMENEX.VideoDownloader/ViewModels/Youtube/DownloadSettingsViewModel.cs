using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.BLL.Modules;
using TORMENEX.VideoDownloader.ViewModels.Download;

namespace TORMENEX.VideoDownloader.ViewModels.Youtube
{
    /// <summary>
    /// Toggles bound to the general settings; every property except ShowTiles reads and writes
    /// the settings module's current Settings directly, so a change here takes effect app-wide at
    /// once and is stored with the settings.
    /// </summary>
    public class DownloadSettingsViewModel : ViewModel, IGridTileViewSwitcher
    {
        private readonly SettingsModule settingsModule;

        public DownloadSettingsViewModel(SettingsModule settingsModule)
        {
            this.settingsModule = settingsModule;
        }

        private Model.DomainModels.Settings GeneralSettings
        {
            get { return settingsModule.Settings; }
        }

        /// <summary>
        /// These backing fields are not read by the properties below; the values live in
        /// the settings module's Settings.
        /// </summary>
        private bool accelerateDownloads;
        private bool autoRemoveCompletedItems;
        private bool autoOpenOutputFolderWhenDone;
        private bool autoCloseThisWindowWhenDone;
        private bool autoShutdownThisComputerWhenAllDone;
        private bool showTiles;

        public bool AccelerateDownloads
        {
            get { return GeneralSettings.AccelerateDownloads; }
            set
            {
                GeneralSettings.AccelerateDownloads = value; OnPropertyChanged();
            }
        }

        public bool AutoRemoveCompletedItems
        {
            get { return GeneralSettings.AutoRemoveCompletedItems; }
            set
            {
                GeneralSettings.AutoRemoveCompletedItems = value; OnPropertyChanged();
            }
        }

        public bool AutoOpenOutputFolderWhenDone
        {
            get { return GeneralSettings.AutoOpenOutputFolderWhenDone; }
            set
            {
                GeneralSettings.AutoOpenOutputFolderWhenDone = value; OnPropertyChanged();
            }
        }

        public bool AutoCloseThisWindowWhenDone
        {
            get { return GeneralSettings.AutoCloseThisWindowWhenDone; }
            set
            {
                GeneralSettings.AutoCloseThisWindowWhenDone = value; OnPropertyChanged();
            }
        }

        /// <summary>
        /// When set, the machine is shut down once all downloads finish.
        /// </summary>
        public bool AutoShutdownThisComputerWhenAllDone
        {
            get { return GeneralSettings.AutoShutdownThisComputerWhenAllDone; }
            set
            {
                GeneralSettings.AutoShutdownThisComputerWhenAllDone = value; OnPropertyChanged();
            }
        }

        /// <summary>
        /// View-only state kept per instance, not persisted with the settings.
        /// </summary>
        public bool ShowTiles
        {
            get { return showTiles; }
            set { showTiles = value; OnPropertyChanged(); }
        }
    }
}
