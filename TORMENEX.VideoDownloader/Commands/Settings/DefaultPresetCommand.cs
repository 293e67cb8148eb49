/*
 * Sets IsDefault on each preset of the selected format by reference equality with the given
 * preset, so a former default is cleared in the same pass, then records the preset as the list's
 * DefaultPreset. Any parameter that is not a MediaPresetViewModel does nothing.
 */
namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using TORMENEX.VideoDownloader.ViewModels;

    /// <summary>
    /// Makes the preset given as the parameter the one default preset of its format.
    /// </summary>
    public class DefaultPresetCommand : BasePresetCommand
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
            // Every entry is written, not just the new default, so no earlier true flag can
            // survive the loop.
            foreach (MediaPresetViewModel mediaPreset in presets)
                mediaPreset.IsDefault = mediaPreset == preset;
            presets.DefaultPreset = preset;
        }
    }
}
