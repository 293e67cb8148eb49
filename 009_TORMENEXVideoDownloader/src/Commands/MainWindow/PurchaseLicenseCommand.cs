namespace TORMENEX.VideoDownloader.Commands.MainWindow
{
    using TORMENEX.VideoDownloader.Abstract;

    /// <summary>
    /// Always enabled; Execute has an empty body, so running it changes nothing.
    /// </summary>
    internal class PurchaseLicenseCommand : BaseCommand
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
