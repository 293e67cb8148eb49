namespace TORMENEX.VideoDownloader.Commands.MainWindow
{
    /// <summary>
    /// Represents the commad to show/hide the window.
    /// </summary>
    internal class ShowHideWindowCommand : BaseWindowCommand
    {
        /// <returns>Returns true, if window can be shown/hidden.</returns>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
        }
    }
}
