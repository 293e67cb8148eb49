namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.Common;
    using TORMENEX.GUI;
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using TORMENEX.VideoDownloader.ViewModels;
    using System.Windows;
    using TORMENEX.VideoDownloader.ViewModels.Settings;

    /// <summary>
    /// Opens the preset dialog on a new preset of the format given as the parameter, or on the
    /// preset given as the parameter.
    /// </summary>
    public class EditOrAddPresetCommand : BasePresetCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Add is given the selected format, Edit the selected preset, which is in the selected
            // format.
            var preset = parameter as MediaPresetViewModel;
            var format = preset != null ? viewModel.SelectedFormat : parameter as MediaFormatViewModel;
            if (format == null)
                return;

            mediaPresetPresenterFactory().EditOrAdd(Localizator.CreateString(preset != null ? "EditPreset" : "AddPreset"),
                format, preset ?? new MediaPresetViewModel(ObjectID.GenerateNewID()), preset != null);
        }
    }
}
