/*
 * Keeps the current Settings and MediaFormatsAndPresets, which are freshly constructed objects
 * until Load and LoadMediaFormatsAndSettings replace them with the stored ones. Save and
 * SaveMediaFormatsAndPresets write them back. Save also registers or unregisters the Internet
 * Explorer and Firefox extensions. The predefined presets are read once and cached in
 * MediaFormatsAndPresets.Default.
 */
using System.Linq;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.DAL.Abstract;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.Model.Media.DomainModels;
using TORMENEX.VideoDownloader.IE;

namespace TORMENEX.VideoDownloader.BLL.Modules
{
    public class SettingsModule
    {
        #region Private Properties

        private IDataStorage dataStorage { get; set; }

        #endregion
        #region Public Properties

        public Settings Settings { get; private set; }

        public MediaFormatsAndPresets MediaFormatsAndPresets { get; private set; }

        #endregion
        #region Construction

        public SettingsModule(IDataStorage dataStorage)
        {
            this.dataStorage = dataStorage;
            this.Settings = new Settings();
            this.MediaFormatsAndPresets = new MediaFormatsAndPresets();
        }

        #endregion
        #region Public Methods

        public void Load()
        {
            // First throws if storage has no settings row. The object is replaced, so any
            // reference still held to the old Settings keeps the old values.
            this.Settings = dataStorage.Read<Settings>(string.Empty).First();
            // The browser integration is as the registry says, where it can be read.
            this.Settings.EnableIEExtension = ExtensionManager.IsRegistered() ?? this.Settings.EnableIEExtension;
            this.Settings.EnableFirefoxExtension = Firefox.IsRegistered() ?? this.Settings.EnableFirefoxExtension;
        }

        /// <summary>
        /// Stores the settings and turns the browser integration on or off as they say.
        /// </summary>
        public void Save()
        {
            // Settings are stored before any registration, so they are kept even if a registration
            // call throws.
            dataStorage.Update(Settings);

            if (Settings.EnableIEExtension)
                ExtensionManager.Register();
            else
                ExtensionManager.UnRegister();

            if (Settings.EnableFirefoxExtension)
                Firefox.Register();
            else
                Firefox.UnRegister();
        } 

        public void LoadMediaFormatsAndSettings()
        {
            this.MediaFormatsAndPresets = dataStorage.Read<MediaFormatsAndPresets>(string.Empty).First();
        }

        public MediaFormatsAndPresets LoadDefaultMediaFormatsAndSettings()
        {
            // The "loadPredefinedOnly" query is read only while no default is cached; later calls
            // return the cached object.
            if (MediaFormatsAndPresets.Default == null)
            {
                MediaFormatsAndPresets.Default = dataStorage.Read<MediaFormatsAndPresets>("loadPredefinedOnly").First();
            }

            return MediaFormatsAndPresets.Default;
        }

        public void SaveMediaFormatsAndPresets()
        {
            dataStorage.Update(MediaFormatsAndPresets);
        }
        #endregion
    }
}
