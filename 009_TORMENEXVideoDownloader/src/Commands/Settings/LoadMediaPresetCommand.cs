namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Common;
    using TORMENEX.VideoDownloader.Common.ExceptionHandling;
    using TORMENEX.VideoDownloader.Commands.Youtube;
    using TORMENEX.VideoDownloader.Commands.SettingsMediaPreset.Abstract;
    using TORMENEX.VideoDownloader.Abstract;
    using TORMENEX.Common.Tremble;

    /// <summary>
    /// Load-preset command. It is always enabled, and Execute takes no action and ignores its
    /// parameter.
    /// </summary>
    public class LoadMediaPresetCommand : BaseMediaPresetCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
        }

    }
}
