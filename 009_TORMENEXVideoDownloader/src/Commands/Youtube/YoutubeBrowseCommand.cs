using System;
using System.Web;
using System.Windows.Forms;
using TORMENEX.GUI;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.ViewModels.Youtube;
using TORMENEX.VideoDownloader.Commands.Youtube.Abstract;

namespace TORMENEX.VideoDownloader.Commands.Youtube
{
    public class YoutubeBrowseCommand : BaseYoutubeCommand
    {
        #region Constructors

        #endregion

        #region Methods

        #region Overrides

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Chooses the folder of the selected results' downloads. Folder changes only on OK; a
        /// cancelled dialog leaves the previous folder.
        /// </summary>
        public override void Execute(object parameter)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            DialogResult result = folderBrowserDialog.ShowDialog();
            if (result.Equals(DialogResult.OK))
            {
                foreach (var watchViewModel in SelectedWatchViewModels(parameter))
                    watchViewModel.Folder = folderBrowserDialog.SelectedPath;
            }
        }

        #endregion

        #endregion

    }
}
