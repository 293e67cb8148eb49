using System.Linq;
using Ninject;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.ViewModels.DownloadTask;

namespace TORMENEX.VideoDownloader.Models.AppSettings
{
    /// <summary>
    /// The settings' active media formats and their presets as the add-download dialog lists them:
    /// each is numbered (DisplayValue), a preset names the number of its format
    /// (FormatsSelectorValue), and every link may take every one (UriValue "*"). Value is the
    /// format or preset itself.
    /// </summary>
    public class AppSettingsManager
    {
        public static readonly AppSettingsManager Instance = new AppSettingsManager();

        public class Item
        {
            public string Name { get; set; }
            public string DisplayValue { get; set; }
            public string UriValue { get; set; }
            public string FormatsSelectorValue { get; set; }
            public object Value { get; set; }
        }

        public Item[] LoadFormatsCollection(string sourceType, DownloadTaskUriViewModel[] uris)
        {
            return GetActiveFormats().Select((format, index) => new Item { Name = format.Description, DisplayValue = (index + 1).ToString(), UriValue = "*", FormatsSelectorValue = "*", Value = format }).ToArray();
        }

        public Item[] LoadPresetsCollection(string sourceType, DownloadTaskUriViewModel[] uris)
        {
            return GetActiveFormats().SelectMany((format, index) => format.Presets.Items.Select(preset => new Item { Name = preset.Name, UriValue = "*", FormatsSelectorValue = (index + 1).ToString(), Value = preset }))
                                     .Select((item, index) => { item.DisplayValue = (index + 1).ToString(); return item; }).ToArray();
        }

        private static MediaFormat[] GetActiveFormats()
        {
            return Connector.Kernel.Get<BusinessLogic>().SettingsModule.MediaFormatsAndPresets.GetAllFormats().Where(format => format.IsActive).ToArray();
        }
    }
}
