using System;
using TORMENEX.GUI.TormenexControls;
using TORMENEX.GUI.Wpf.UserControls.VideoDownloader;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.BLL.Services;
using TORMENEX.VideoDownloader.BLL.Tasks;
using TORMENEX.VideoDownloader.BLL.Tasks.Youtube;
using System.ComponentModel;
using TORMENEX.VideoDownloader.Commands.Youtube.Abstract;
using TORMENEX.VideoDownloader.Model;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.ViewModels.Common;
using TORMENEX.VideoDownloader.ViewModels.Youtube;
using System.Windows;

namespace TORMENEX.VideoDownloader.Commands.Youtube
{
    public class YoutubeDownloadCommand : BaseYoutubeWatchControlCommand
    {

        #region Methods

        #region Overrides

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            YoutubeWatchViewModel model = (YoutubeWatchViewModel) parameter;

            MessageBoxResult dialogResult = MessageBoxResult.None;
            // Built the same way as GetFullFileName, so the same separator rules apply.
            String fullFileName = model.Folder + "\\" + model.FileName;
            if (!FolderService.GetInstance().IsFileNameAvailable(fullFileName))
            {
                dialogResult = MessageBox.Show(String.Format("Файл '{0}' уже существует в папке '{1}'.\r\n\r\nПерезаписать?", model.FileName, model.Folder), "Предупреждение", MessageBoxButton.YesNo, MessageBoxImage.Warning);
            }
            // Only an explicit No cancels; no conflict or Yes both leave the result other than No
            // and go on to the download.
            if (!dialogResult.Equals(MessageBoxResult.No))
            {
                YoutubeWatch youtubeWatch = new YoutubeWatch
                {
                    WatchUrl = model.WatchUrl,
                    Link = model.Url,
                    Title = model.Title,
                    Type = model.DownloadFormat,
                    Status = YoutubeFileStatus.None,
                    Quality = model.Quality
                };
                
                VideoScreenShot screenShot = new VideoScreenShot(model.Url);
                
                // Only the screenshot link is kept; the image is not loaded here.
                youtubeWatch.ScreenShotLink = screenShot.Link;
                youtubeWatch.Description = model.Description;

                youtubeWatch.FileName = model.FileName;
                // RoundRobin is switched off for single downloads started from this command.
                youtubeWatch.RoundRobin = false;
                youtubeWatch.Folder = model.Folder;
                youtubeWatch.FileSize = model.Size;

                // The task runs the download against the main model, which gets the new watch.
                var task = new YoutubeDownloadTask(Model.Threading);
                task.Download(this.Model, youtubeWatch);
            }
        }

        #endregion

        #endregion
    }
}
