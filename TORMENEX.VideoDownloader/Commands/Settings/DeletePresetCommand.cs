namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using TORMENEX.VideoDownloader.ViewModels;

    /// <summary>
    /// Removes the preset given as the parameter from its format. A built-in preset stays: the
    /// stored settings keep the user's own presets only, so it would come back.
    /// </summary>
    public class DeletePresetCommand : BasePresetCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var preset = parameter as MediaPresetViewModel;
            if (preset != null && !preset.IsItPredefinedPreset)
                viewModel.SelectedFormat.Presets.Remove(preset);
        }
    }
}
