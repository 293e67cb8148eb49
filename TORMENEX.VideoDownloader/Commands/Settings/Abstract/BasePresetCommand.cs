namespace TORMENEX.VideoDownloader.Commands.Settings.Abstract
{
    using global::Ninject;
    using global::TORMENEX.VideoDownloader.Abstract;
    using global::TORMENEX.VideoDownloader.BLL;
    using global::TORMENEX.VideoDownloader.BLL.Modules;
    using global::TORMENEX.VideoDownloader.Presenters;
    using global::TORMENEX.VideoDownloader.ViewModels;
    using global::TORMENEX.VideoDownloader.ViewModels.Settings;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;

    /// <summary>
    /// Base for preset commands: they work on the formats and presets of the settings view model,
    /// whose selected format holds the presets the list shows. The factory gives the preset
    /// dialog's presenter.
    /// </summary>
    public abstract class BasePresetCommand : BaseCommand
    {
        protected BasePresetCommand()
        {
            mediaPresetPresenterFactory = () => Connector.Kernel.Get<SettingsMediaPresetPresenter>();
        }

        /// <returns>Returns true, if this Command can be executed.</returns>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        protected MediaFormatsAndPresetsViewModel viewModel
        {
            get { return Connector.Kernel.Get<SettingsViewModel>().MediaFormatsAndPresets; }
        }

        protected SettingsModule settingsModule
        {
            get { return Connector.Kernel.Get<BusinessLogic>().SettingsModule; }
        }

        protected Func<SettingsMediaPresetPresenter> mediaPresetPresenterFactory { get; set; }
    }
}
