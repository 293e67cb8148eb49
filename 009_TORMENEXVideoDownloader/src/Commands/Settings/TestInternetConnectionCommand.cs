namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.Common.Tremble;
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Abstract;
    using TORMENEX.VideoDownloader.BLL;
    using TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using TORMENEX.VideoDownloader.Common;
    using TORMENEX.VideoDownloader.Common.ExceptionHandling;
    using TORMENEX.VideoDownloader.Common.Providers;
    using TORMENEX.VideoDownloader.Common.Providers.Dialogs;
    using TORMENEX.VideoDownloader.GUI.Views.Settings;
    using System.Windows;

    /// <summary>
    /// Connection test command. It is always enabled, and Execute takes no action and ignores its
    /// parameter, so no connection is tried.
    /// </summary>
    public class TestInternetConnectionCommand : BaseSettingsCommand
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
