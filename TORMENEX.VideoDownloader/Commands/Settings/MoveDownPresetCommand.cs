/*
 * Moves the given preset one step later in the selected format's preset list using the
 * collection's Move. Any parameter that is not a preset does nothing.
 */
namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using TORMENEX.VideoDownloader.ViewModels;

    /// <summary>
    /// Moves the preset given as the parameter one place down in its format's list.
    /// </summary>
    public class MoveDownPresetCommand : BasePresetCommand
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
            // The last entry has no place below it: with 3 presets, index 2 fails 2 < 2 and
            // nothing moves.
            if (index < presets.Count - 1)
                presets.Move(index, index + 1);
        }
    }
}
