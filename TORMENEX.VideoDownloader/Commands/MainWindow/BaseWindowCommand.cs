namespace TORMENEX.VideoDownloader.Commands.MainWindow
{
    using global::TORMENEX.VideoDownloader.Abstract;
    using System.Windows;

    /// <summary>
    /// Represents a command for the main window.
    /// </summary>
    internal abstract class BaseWindowCommand : BaseCommand
    {
        /// <summary>
        /// Gets the window instance.
        /// </summary>
        protected Window window
        {
            // Null when the command parameter is not a Window, so derived commands need to check
            // before using it.
            get { return this.command.CommandParameter as Window; }
        }
    }
}
