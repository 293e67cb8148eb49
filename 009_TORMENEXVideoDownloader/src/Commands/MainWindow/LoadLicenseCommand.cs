namespace TORMENEX.VideoDownloader.Commands.MainWindow
{
    using global::TORMENEX.VideoDownloader.Abstract;

    /// <summary>
    /// Always enabled; Execute has an empty body and does nothing when the command is run.
    /// </summary>
    internal class LoadLicenseCommand : BaseCommand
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
