namespace TORMENEX.VideoDownloader.Commands.MainWindow
{
    using global::TORMENEX.GUI.Forms;
    using global::TORMENEX.VideoDownloader.GUI.Controls.Settings;
    using global::TORMENEX.VideoDownloader.ViewModels;
    using Ninject;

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

        /// <summary>
        /// Shows the About view model, the same as the settings' About tab, in a dialog over the
        /// window.
        /// </summary>
        public override void Execute(object parameter)
        {
            var dialog = new DialogWindow(false, false)
            {
                Owner = window.IsVisible ? window : null,
                SizeToContent = System.Windows.SizeToContent.WidthAndHeight,
                EmbeddedControl = new SettingsAboutControl { DataContext = Connector.Kernel.Get<AboutViewModel>() }
            };
            dialog.ShowDialog();
        }
    }
}
