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

        /// <summary>
        /// Closes the window and ends the program, which stops and saves on its way out.
        /// </summary>
        public override void Execute(object parameter)
        {
            window.Close();
            System.Windows.Application.Current.Shutdown();
        }
    }
}
