namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Common;
    using TORMENEX.VideoDownloader.Common.ExceptionHandling;
    using TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using TORMENEX.VideoDownloader.GUI;
    using TORMENEX.VideoDownloader.GUI.Views.Settings;
    using TORMENEX.VideoDownloader.Model.DomainModels.DownloadPreset;
    using TORMENEX.VideoDownloader.ViewModels;
    using System.Windows;

    /// <summary>
    /// Edit-or-add preset command. It is always enabled, and Execute takes no action and ignores
    /// its parameter, so nothing opens.
    /// </summary>
    public class EditOrAddPresetCommand : BasePresetCommand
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
