namespace TORMENEX.VideoDownloader.Commands.Download
{
    using System.Diagnostics;
    using global::TORMENEX.GUI.Abstract;

    /// <summary>
    /// Always enabled; opens each selected download's file, or the row's own, or the file it is
    /// given (the finished balloon's line), in the shell.
    /// </summary>
    public class DownloadControlPreviewCommand<T> : TORMENEX.VideoDownloader.Commands.Download.Abstract.DownloadControlCommand<T>
        where T : ViewModel
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            if (parameter is string)
                Process.Start((string)parameter);
            else
                foreach (string id in GetIDs(parameter))
                    DownloadsModule.Preview(id);
        }
    }
}
