namespace TORMENEX.VideoDownloader.Commands.Download
{
    using global::TORMENEX.GUI.Abstract;

    /// <summary>
    /// Always enabled; Execute has an empty body, so the command does nothing for any view model
    /// type T.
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
        }
    }
}
