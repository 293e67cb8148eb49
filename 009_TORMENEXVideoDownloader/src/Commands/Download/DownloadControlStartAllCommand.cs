using TORMENEX.VideoDownloader.Repositories.Download;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.Commands.Download.Abstract;

namespace TORMENEX.VideoDownloader.Commands.Download
{
    public class DownloadControlStartAllCommand : DownloadControlCommand<DownloadViewModel>
    {
        #region Public Methods

        /// <summary>
        /// Returns true for any parameter, so controls bound to this command are never disabled.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
        }

        #endregion
    }
}
