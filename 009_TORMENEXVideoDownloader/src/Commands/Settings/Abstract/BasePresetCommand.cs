namespace TORMENEX.VideoDownloader.Commands.Settings.Abstract
{
    using global::TORMENEX.VideoDownloader.Abstract;
    using global::TORMENEX.VideoDownloader.Presenters;
    using global::TORMENEX.VideoDownloader.ViewModels.Settings;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;

    /// <summary>
    /// Base for preset commands. The view model is null unless the DataContext is a
    /// MediaFormatsAndPresetsViewModel. The factory builds preset presenters on demand.
    /// </summary>
    public abstract class BasePresetCommand : BaseCommand
    {
        /// <returns>Returns true, if this Command can be executed.</returns>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        protected MediaFormatsAndPresetsViewModel viewModel
        {
            get { return this.window.DataContext as MediaFormatsAndPresetsViewModel; }
        }

        protected Func<SettingsMediaPresetPresenter> mediaPresetPresenterFactory { get; set; }
    }
}
