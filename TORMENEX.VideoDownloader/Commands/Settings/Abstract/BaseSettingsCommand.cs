namespace TORMENEX.VideoDownloader.Commands.Settings.Abstract
{
    using Ninject;
    using TORMENEX.VideoDownloader.Abstract;
    using TORMENEX.VideoDownloader.BLL;
    using TORMENEX.VideoDownloader.BLL.Modules;
    using TORMENEX.VideoDownloader.ViewModels;

    /// <summary>
    /// Base for settings commands: they work on the program's one settings view model and the
    /// business layer's settings.
    /// </summary>
    public abstract class BaseSettingsCommand : BaseCommand
    {
        protected SettingsViewModel viewModel
        {
            get { return Connector.Kernel.Get<SettingsViewModel>(); }
        }

        protected SettingsModule settingsModule
        {
            get { return Connector.Kernel.Get<BusinessLogic>().SettingsModule; }
        }
    }
}
