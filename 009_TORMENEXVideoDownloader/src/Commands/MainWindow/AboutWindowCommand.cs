namespace TORMENEX.VideoDownloader.Commands.MainWindow
{
    /// <summary>
    /// Represents the commad to manage the about window.
    /// </summary>
    internal class AboutWindowCommand : BaseWindowCommand
    {
        /// <returns>Returns true, if window can be opened.</returns>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
        }
    }
}
