namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using System.Windows;

    /// <summary>
    /// Shows the built-in catalogue of formats and presets again, without the user's own presets.
    /// </summary>
    public class ResetAllPresetCommand : BasePresetCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            LoadSettingsCommand.LoadMediaFormatCategoriesAndFormatsAndPresets(settingsModule.LoadDefaultMediaFormatsAndSettings(), viewModel.MediaFormatCategories);
        }
    }
}
