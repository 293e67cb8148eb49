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

        /// <summary>
        /// Hides a shown window; shows, restores and activates a hidden or minimized one.
        /// </summary>
        public override void Execute(object parameter)
        {
            if (window.IsVisible && window.WindowState != System.Windows.WindowState.Minimized)
            {
                window.Hide();
                return;
            }
            ((YouTubeDownloaderWindow)window).BringToFront();
        }
    }
}
