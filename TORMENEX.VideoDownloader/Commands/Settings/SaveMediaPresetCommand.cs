namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.VideoDownloader.Commands.Youtube;
    using TORMENEX.VideoDownloader.Commands.SettingsMediaPreset.Abstract;
    using TORMENEX.VideoDownloader.ViewModels;

    /// <summary>
    /// Writes what the preset dialog holds into the preset given as the parameter.
    /// </summary>
    public class SaveMediaPresetCommand : BaseMediaPresetCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;

        }

        public override void Execute(object parameter)
        {
            MediaPresetCommand.MediaPresetViewModelToViewModel(viewModel, (MediaPresetViewModel)parameter);
        }
    }
}
