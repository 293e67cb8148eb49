/*
 * Binds the storage, the YouTube client and the download and merge providers as single shared
 * instances, on top of the media module's bindings. ProcessingFileModule and SettingsModule then
 * receive these through their constructors.
 */
using Ninject;
using Ninject.Modules;
using TORMENEX.VideoDownloader.DAL;
using TORMENEX.Model.DomainModels;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;
using TORMENEX.VideoDownloader.WEB.Abstract;
using TORMENEX.VideoDownloader.WEB;
using TORMENEX.VideoDownloader.WEB.Model;
using TORMENEX.Model.Media.DomainModels.EncodeParts;
using TORMENEX.Media;
using TORMENEX.Model.Media.DomainModels;
using TORMENEX.Media.Model;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.Media.Abstract;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.VideoDownloader.WEB.Model.Core;
using TORMENEX.DAL.Abstract;


namespace TORMENEX.VideoDownloader.BLL
{
    class DefaultNinjectModule : TORMENEX.BLL.Media.BLLMediaNinjectModule
    {
        public override void Load()
        {
            // The encode stage's provider is bound by the media module.
            base.Load();

            // ToConstant builds each instance once, here, when Load runs. This one DataStorage,
            // given a media presets loader, is what every module reads and writes.
            Bind<IDataStorage>().ToConstant(new DataStorage(new MediaPresetsLoader()) as IDataStorage).InSingletonScope();

            Bind<IYoutubeProvider>().ToConstant(new YoutubeProvider()).InSingletonScope();

            // The provider is bound under the generic provider type that ProcessingFileModule's
            // constructor asks for.
            Bind<ProcessingProvider<DownloadData>>().ToConstant(new DownloaderProvider()).InSingletonScope();

            Bind<ProcessingProvider<MergeData>>().ToConstant(new MergerProvider()).InSingletonScope();
        }       
    }
}
