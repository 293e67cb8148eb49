namespace TORMENEX.VideoDownloader.Commands.SettingsMediaPreset.Abstract
{
    using global::Ninject;
    using global::TORMENEX.VideoDownloader.Abstract;
    using global::TORMENEX.VideoDownloader.ViewModels;

    /// <summary>
    /// Base for media preset commands: they work on the preset dialog's one view model.
    /// </summary>
    public abstract class BaseMediaPresetCommand : BaseCommand
    {
        protected SettingsMediaPresetViewModel viewModel
        {
            get { return Connector.Kernel.Get<SettingsMediaPresetViewModel>(); }
        }
    }
}
