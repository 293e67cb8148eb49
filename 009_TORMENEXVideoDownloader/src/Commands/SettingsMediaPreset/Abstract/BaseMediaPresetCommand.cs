namespace TORMENEX.VideoDownloader.Commands.SettingsMediaPreset.Abstract
{
    using global::TORMENEX.VideoDownloader.Abstract;
    using global::TORMENEX.VideoDownloader.ViewModels;

    /// <summary>
    /// Base for media preset commands; the view model is null unless the DataContext is a
    /// SettingsMediaPresetViewModel.
    /// </summary>
    public abstract class BaseMediaPresetCommand : BaseCommand
    {
        protected SettingsMediaPresetViewModel viewModel
        {
            get { return this.window.DataContext as SettingsMediaPresetViewModel; }
        }
    }
}
