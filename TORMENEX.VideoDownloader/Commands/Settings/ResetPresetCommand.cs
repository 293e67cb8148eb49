namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using System.Windows;
    using TORMENEX.VideoDownloader.ViewModels;

    /// <summary>
    /// Gives the built-in preset given as the parameter its settings from the built-in catalogue
    /// again; a preset of the user's own has none there and stays as it is.
    /// </summary>
    public class ResetPresetCommand : BasePresetCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var preset = parameter as MediaPresetViewModel;
            var defaults = settingsModule.LoadDefaultMediaFormatsAndSettings();
            var model = preset == null ? null : defaults.FindPresetByID(preset.ID);
            if (model != null)
                MediaPresetCommand.MediaPresetModelToViewModel(preset, model, defaults);
        }
    }
}
