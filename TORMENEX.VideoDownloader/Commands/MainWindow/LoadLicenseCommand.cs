namespace TORMENEX.VideoDownloader.Commands.MainWindow
{
    using global::TORMENEX.GUI;
    using global::TORMENEX.VideoDownloader.Abstract;
    using System;
    using System.Diagnostics;
    using System.Windows;

    /// <summary>
    /// Installs a licence file the user picks into the program's folder and restarts the
    /// program, which reads the licence when it starts.
    /// </summary>
    internal class LoadLicenseCommand : BaseCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            if (GUIUtils.LoadLicense(AppDomain.CurrentDomain.BaseDirectory))
            {
                Process.Start(Process.GetCurrentProcess().MainModule.FileName);
                Application.Current.Shutdown();
            }
        }
    }
}
