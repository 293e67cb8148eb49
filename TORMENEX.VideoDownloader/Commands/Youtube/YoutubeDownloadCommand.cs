using System;
using System.Linq;
using Ninject;
using TORMENEX.Model.DomainModels.Common;
using System.ComponentModel;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.Model;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.Presenters;
using TORMENEX.VideoDownloader.ViewModels.Common;
using TORMENEX.VideoDownloader.ViewModels.Youtube;
using System.Windows;

namespace TORMENEX.VideoDownloader.Commands.Youtube
{
    public class YoutubeDownloadCommand : BaseCommand
    {
        /// <summary>
        /// The result whose button the command is, if it is one's.
        /// </summary>
        public YoutubeWatchViewModel WatchViewModel { get; set; }

        #region Methods

        #region Overrides

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Downloads the selected results, each into the folder chosen for it, else the settings'
        /// default folder: the downloads screen lists them and runs them.
        /// </summary>
        public override void Execute(object parameter)
        {
            var downloadTaskPresenter = Connector.Kernel.Get<DownloadTaskPresenter>();

            foreach (YoutubeWatchViewModel model in Connector.Kernel.Get<YoutubeViewModel>().SelectedWatches(parameter, WatchViewModel))
            {
                var processingFiles = downloadTaskPresenter.CreateProcessingFiles(DownloadTaskSourceType.URL, model.Url);
                
                foreach (var processingFile in processingFiles.Where(pf => model.Folder != null))
                {
                    processingFile.TargetFileFolder = model.Folder;
                }

                Connector.Kernel.Get<DownloadPresenter>().Download(processingFiles);
            }
        }

        #endregion

        #endregion
    }
}
