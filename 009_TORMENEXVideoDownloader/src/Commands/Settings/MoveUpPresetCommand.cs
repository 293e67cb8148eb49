namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Common;
    using TORMENEX.VideoDownloader.Common.ExceptionHandling;
    using TORMENEX.VideoDownloader.Commands.Settings.Abstract;

    /// <summary>
    /// Move-up command. It is always enabled, and Execute takes no action.
    /// </summary>
    public class MoveUpPresetCommand : BasePresetCommand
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
