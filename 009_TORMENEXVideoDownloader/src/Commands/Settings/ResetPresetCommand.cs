namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Common;
    using TORMENEX.VideoDownloader.Common.ExceptionHandling;
    using TORMENEX.VideoDownloader.Common.Providers;
    using TORMENEX.VideoDownloader.Common.Providers.Dialogs;
    using TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using System.Windows;

    /// <summary>
    /// Reset-preset command. It is always enabled, and Execute takes no action and ignores its
    /// parameter.
    /// </summary>
    public class ResetPresetCommand : BasePresetCommand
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
