/*
 * Lets the user pick a folder and sets it as the download folder of each watch view model that the
 * shared YoutubeViewModel returns as selected for the command's parameter and its own
 * WatchViewModel.
 */
using System;
using System.Web;
using System.Windows.Forms;
using TORMENEX.GUI;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.ViewModels.Youtube;
using Ninject;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.ViewModels;

namespace TORMENEX.VideoDownloader.Commands.Youtube
{
    public class YoutubeBrowseCommand : BaseCommand
    {
        #region Constructors

        #endregion

        /// <summary>
        /// The result whose button the command is, if it is one's.
        /// </summary>
        public YoutubeWatchViewModel WatchViewModel { get; set; }

        #region Methods

        #region Overrides

        public override bool CanExecute(object parameter)
        {
            // Always enabled, so the command never disables its button.
            return true;
        }

        /// <summary>
        /// Folder changes only on OK; a cancelled dialog leaves the previous folder.
        /// </summary>
        public override void Execute(object parameter)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            DialogResult result = folderBrowserDialog.ShowDialog();
            if (result.Equals(DialogResult.OK))
            {
                // The YoutubeViewModel is resolved from the kernel on each run, and every watch it
                // returns gets the same picked path.
                foreach (var watchViewModel in Connector.Kernel.Get<YoutubeViewModel>().SelectedWatches(parameter, WatchViewModel))
                    watchViewModel.Folder = folderBrowserDialog.SelectedPath;
            }
            // Disposed only after the loop, so SelectedPath is read from a dialog that is still
            // open.
            folderBrowserDialog.Dispose();
        }

        #endregion

        #endregion

    }
}
