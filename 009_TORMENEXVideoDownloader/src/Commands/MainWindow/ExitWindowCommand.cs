namespace TORMENEX.VideoDownloader.Commands.MainWindow
{
    /// <summary>
    /// Represents the commad to exit the window.
    /// </summary>
    internal class ExitWindowCommand : BaseWindowCommand
    {
        /// <returns>Returns true, if window can be exited.</returns>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
        }
    }
}
