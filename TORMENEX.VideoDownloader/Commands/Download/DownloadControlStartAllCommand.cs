using System.Linq;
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

        /// <summary>
        /// Starts every listed download that can start; the others are skipped.
        /// </summary>
        public override void Execute(object parameter)
        {
            DownloadsModule.Start(GetIDs(ViewModel.Items));
        }

        #endregion
    }
}
