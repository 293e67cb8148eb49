using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;

namespace TORMENEX.VideoDownloader.ViewModels.Youtube
{
    /// <summary>
    /// Toggles bound to the general settings; every property except ShowTiles reads and writes
    /// Settings.Instance directly, so a change here takes effect app-wide at once.
    /// </summary>
    public class DownloadSettingsViewModel : ViewModel, IGridTileViewSwitcher
    {
        /// <summary>
        /// These backing fields are not read by the properties below; the values live in
        /// Settings.Instance.GeneralSettings.
        /// </summary>
        private bool accelerateDownloads;
        private bool autoRemoveCompletedItems;
        private bool autoOpenOutputFolderWhenDone;
        private bool autoCloseThisWindowWhenDone;
        private bool autoShutdownThisComputerWhenAllDone;
        private bool showTiles;

        public bool AccelerateDownloads
        {
            get { return Settings.Instance.GeneralSettings.AccelerateDownloads; }
            set
            {
                Settings.Instance.GeneralSettings.AccelerateDownloads = value; OnPropertyChanged();
            }
        }

        public bool AutoRemoveCompletedItems
        {
            get { return Settings.Instance.GeneralSettings.AutoRemoveCompletedItems; }
            set
            {
                Settings.Instance.GeneralSettings.AutoRemoveCompletedItems = value; OnPropertyChanged();
            }
        }

        public bool AutoOpenOutputFolderWhenDone
        {
            get { return Settings.Instance.GeneralSettings.AutoOpenOutputFolderWhenDone; }
            set
            {
                Settings.Instance.GeneralSettings.AutoOpenOutputFolderWhenDone = value; OnPropertyChanged();
            }
        }

        public bool AutoCloseThisWindowWhenDone
        {
            get { return Settings.Instance.GeneralSettings.AutoCloseThisWindowWhenDone; }
            set
            {
                Settings.Instance.GeneralSettings.AutoCloseThisWindowWhenDone = value; OnPropertyChanged();
            }
        }

        /// <summary>
        /// When set, the machine is shut down once all downloads finish.
        /// </summary>
        public bool AutoShutdownThisComputerWhenAllDone
        {
            get { return Settings.Instance.GeneralSettings.AutoShutdownThisComputerWhenAllDone; }
            set
            {
                Settings.Instance.GeneralSettings.AutoShutdownThisComputerWhenAllDone = value; OnPropertyChanged();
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
