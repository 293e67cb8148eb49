/*
 * Fills the command's watch view model with a preview of one video. The string parameter is
 * appended to Youtube.WatchUrl twice: raw, to fetch title, description and download links as JSON,
 * and encoded, to build the screenshot link. A one-entry list holding the watch with Parsing
 * status is written to the cache file that the thumbnail loader reads. The screenshot is then
 * downloaded into the configured directory and the view model is marked Ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using TORMENEX.GUI.TormenexControls;
using TORMENEX.GUI.Wpf.UserControls.VideoDownloader;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.BLL.Services;
using TORMENEX.VideoDownloader.BLL.Tasks;
using TORMENEX.VideoDownloader.Model;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.ViewModels.Common;
using TORMENEX.VideoDownloader.ViewModels.Youtube;
using TORMENEX.VideoDownloader.Commands.Youtube.Abstract;
using TORMENEX.VideoDownloader.Model.DomainModels.MediaParts;

namespace TORMENEX.VideoDownloader.Commands.Youtube
{
    public class YoutubePreviewCommand : BaseYoutubeWatchControlCommand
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
            // The parameter must be a string; any other type throws on this cast.
            String url = (String)parameter;
            String encodedWatchUrl = Youtube.WatchUrl + URLEncode.EncodeToWatch(url);
            String videoInfoUrl = Youtube.WatchUrl + url;

            var configurationService = new ConfigService();
            var screenShotService = new ImageService();
            var jsonService = new JsonService();

            SimpleVideoInfo videoInfo = jsonService.UploadInfoFromUrl(videoInfoUrl);

            var processingWatch = new YoutubeWatch { WatchUrl = url, Link = encodedWatchUrl, Status = YoutubeFileStatus.Parsing };
            
            XmlFileIOService xmlFileIOService = new XmlFileIOService();
            List<YoutubeWatch> watches = new List<YoutubeWatch>();
            watches.Add(processingWatch);
            xmlFileIOService.Write(Youtube.CACHE_FILENAME, watches);
            
            var watchViewModel = this.WatchViewModel;

            watchViewModel.Title = videoInfo.Title;
            watchViewModel.Description = videoInfo.Description;

            // The screenshot is tagged with the view model's own WatchUrl, not with the parameter.
            var screenShot = new VideoScreenShot(encodedWatchUrl) { WatchUrl = watchViewModel.WatchUrl };
            screenShotService.LoadImageToDirectory(screenShot, configurationService.GetConfiguration().ScreenShotDirectoryName);
            watchViewModel.ScreenShotLink = screenShot.LocalSystemFilePath;
            watchViewModel.Status = YoutubeFileStatus.Ready;
            watchViewModel.Quality = -1;

            // Each download link from the JSON becomes one MapElement built from its visual
            // quality, MIME type and URL, replacing any earlier Map.
            watchViewModel.Map = videoInfo.VideoDownloadLinks.Models.Select(link => new MapElement(link.visualQuality, link.mimeType, link.url)).ToList();
        }

        #endregion

        #endregion
    }
}
