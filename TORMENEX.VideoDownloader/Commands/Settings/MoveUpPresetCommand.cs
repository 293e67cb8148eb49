namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using TORMENEX.VideoDownloader.ViewModels;

    /// <summary>
    /// Moves the preset given as the parameter one place up in its format's list.
    /// </summary>
    public class MoveUpPresetCommand : BasePresetCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;

        }

        public override void Execute(object parameter)
        {
            var preset = parameter as MediaPresetViewModel;
            if (preset == null)
                return;

            var presets = viewModel.SelectedFormat.Presets;
            var index = presets.IndexOf(preset);
            if (index > 0)
                presets.Move(index, index - 1);
        }
    }
}
