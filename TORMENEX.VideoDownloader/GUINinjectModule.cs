using Ninject.Modules;
using TORMENEX.GUI.Abstract;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.GUI.Views;
using TORMENEX.VideoDownloader.Presenters;
using TORMENEX.VideoDownloader.ViewModels;

namespace TORMENEX.VideoDownloader
{
    /// <summary>
    /// The GUI's bindings: the views factory, and one instance of each presenter and screen view
    /// model, so presenters that fetch the same view model share it.
    /// </summary>
    class GUINinjectModule : NinjectModule
    {
        private readonly BusinessLogic businessLogic;

        public GUINinjectModule(BusinessLogic businessLogic)
        {
            this.businessLogic = businessLogic;
        }

        public override void Load()
        {
            Bind<BusinessLogic>().ToConstant(businessLogic);
            Bind<IViewsFactory>().To<ViewsFactory>().InSingletonScope();

            // Main window and About.
            Bind<MainWindowViewModel>().ToSelf().InSingletonScope();
            Bind<AboutViewModel>().ToSelf().InSingletonScope();

            // Downloads screen.
            Bind<DownloadViewModel>().ToSelf().InSingletonScope();
            Bind<DownloadPresenter>().ToSelf().InSingletonScope();
            Bind<DownloadTaskPresenter>().ToSelf().InSingletonScope();

            // Settings dialog.
            Bind<SettingsViewModel>().ToSelf().InSingletonScope();
            Bind<SettingsPresenter>().ToSelf().InSingletonScope();
            Bind<SettingsMediaPresetViewModel>().ToSelf().InSingletonScope();
            Bind<SettingsMediaPresetPresenter>().ToSelf().InSingletonScope();

            // YouTube screen.
            Bind<YoutubeViewModel>().ToSelf().InSingletonScope();
            Bind<YoutubePresenter>().ToSelf().InSingletonScope();
        }
    }
}
