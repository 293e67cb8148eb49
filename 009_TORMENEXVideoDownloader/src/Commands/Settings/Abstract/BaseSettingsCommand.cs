namespace TORMENEX.VideoDownloader.Commands.Settings.Abstract
{
    using TORMENEX.VideoDownloader.Abstract;
    using TORMENEX.VideoDownloader.ViewModels;

    /// <summary>
    /// Base for settings commands; the view model is null when the window's DataContext is not a
    /// SettingsViewModel.
    /// </summary>
    public abstract class BaseSettingsCommand : BaseCommand
    {
        protected SettingsViewModel viewModel
        {
            get { return this.window.DataContext as SettingsViewModel; }
        }
    }
}
