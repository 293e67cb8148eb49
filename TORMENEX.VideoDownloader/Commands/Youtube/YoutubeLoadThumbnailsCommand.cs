/*
 * Loads cached thumbnails for the YouTube list on a background TrembleTask. Execute reads watch
 * URLs from WatchUrls.xml, sets them as the task's waiting options and starts it. BeginExecute
 * reads the cached watches from the Configuration folder and loads each waiting one's screenshot
 * quickly, posting every result to the list through SyncGuiUpdater and GuiUpdater. EndExecute then
 * walks the low-status entries, pointing each at its screenshot file on disk or removing it when
 * the file is missing. Each stage checks the cancellation token and stops early once it is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using TORMENEX.Common.Tremble;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.BLL.Services;
using TORMENEX.VideoDownloader.BLL.Tasks;
using TORMENEX.VideoDownloader.Commands.Youtube.Abstract;
using TORMENEX.VideoDownloader.Common;
using TORMENEX.VideoDownloader.Model.DomainModels.MediaParts;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.ViewModels.Youtube;

namespace TORMENEX.VideoDownloader.Commands.Youtube
{
    public class YoutubeLoadThumbnailsCommand : BaseYoutubeWatchControlCommand
    {
        #region Constructors

        #endregion

        #region Methods

        #region Overrides

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var task = new TrembleTask(Model.Threading, BeginExecute, EndExecute, "Youtube Load");

            XmlFileIOService xmlFileIOService = new XmlFileIOService();
            // This service keeps its default directory, unlike the one in BeginExecute, which
            // reads from Configuration.
            List<Model.DomainModels.YoutubeParts.YoutubeWatch> watches = xmlFileIOService.Read<List<TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts.YoutubeWatch>>("WatchUrls.xml");
            
            task.WaitingOptions = new WaitingOptions {Waiting = watches.Select(w => w.WatchUrl).ToList()};
            task.Start();
            this.Model.WriteToStatusLine2("Loading quickly...");
        }

        private Object BeginExecute(CancellationToken cancellationToken, Object parameters)
        {
            var xmlFileIOService = new XmlFileIOService { DirectoryName = "Configuration" };
            var screenShotService = new ImageService();
            var watches = xmlFileIOService.Read<List<Model.DomainModels.YoutubeParts.YoutubeWatch>>(Youtube.CACHE_FILENAME);
            // The parameters must arrive as a String[] of watch URLs; only cached watches whose
            // WatchUrl is in it are loaded.
            var waiting = (String[])parameters;

            int count = 0;
            // Each screenshot is posted to the list as soon as it loads, so thumbnails appear one
            // by one; count is the number loaded before the end or a cancel.
            foreach (TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts.YoutubeWatch w in watches.Distinct().Where(w => waiting.Contains(w.WatchUrl)))
            {
                if (cancellationToken.IsCancellationRequested) break;
                var screenShot = new VideoScreenShot(w.Link) { WatchUrl = w.WatchUrl };
                screenShotService.LoadImageQuickly(screenShot);
                var images = new[] {screenShot};
                SyncGuiUpdater(images, cancellationToken);
                count++;
            }
            return count;
        }

        private void EndExecute(TrembleTask task, CancellationToken cancellationToken)
        {
            // Entries are picked by the numeric value of their status, so the check follows the
            // enum's order rather than named states.
            var models = Model.Watches.Where(w => (int)w.Status < 10).ToList();

            foreach (var vm in models)
            {
                if (cancellationToken.IsCancellationRequested) break;
                // The path is the configured screenshot directory, a backslash, the decoded URL
                // with every match of Youtube.Filter removed, and .jpg.
                String screenShotPath = String.Format("{0}\\{1}.jpg", ConfigService.GetInstance().GetConfiguration().ScreenShotDirectoryName,
                                                Youtube.Filter.Replace(HttpUtility.UrlDecode(vm.WatchViewModel.Url), ""));
                if(File.Exists(screenShotPath))
                {
                    Model.Threading.BeginSyncGuiTask(() => vm.WatchViewModel.ScreenShotLink = screenShotPath);
                }
                else
                {
                    // models is a separate list, so removing entries from Model.Watches does not
                    // disturb this loop.
                    Model.Threading.BeginSyncGuiTask(() => Model.Watches.Remove(vm));
                }
            }
            Model.WriteToStatusLine2("Quick loaded!");
        }

        private void SyncGuiUpdater(VideoScreenShot[] screenShots, CancellationToken cancellationToken)
        {
            // Queues GuiUpdater through Model.Threading, so BeginExecute's loop never touches the
            // bound list itself.
            Model.Threading.BeginSyncGuiTask(() => GuiUpdater(screenShots, cancellationToken));
        }

        private void GuiUpdater(VideoScreenShot[] screenShots, CancellationToken cancellationToken)
        {
            if(cancellationToken.IsCancellationRequested) return;

            Model.GuiUpdate(() =>
                            { 
                                // Only entries with a screenshot of the same WatchUrl are kept, so
                                // FirstOrDefault below always finds one and never returns null.
                                var models = this.Model.Watches.Where(w => screenShots.Any(ss => ss.WatchUrl == w.WatchViewModel.WatchUrl)).ToList();

                                foreach (var vm in models)
                                {
                                    if (cancellationToken.IsCancellationRequested) break;
                                    var screenShot = screenShots.FirstOrDefault(ss => ss.WatchUrl == vm.WatchViewModel.WatchUrl);
                                    
                                    vm.WatchViewModel.ScreenShotLink = screenShot.LocalSystemFilePath;
                                }
                            });
        }

        #endregion

        #endregion
    }
}
