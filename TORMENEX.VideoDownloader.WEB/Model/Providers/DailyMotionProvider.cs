/*
 * Fits DailyMotion watch links into the shared provider flow. It cuts the video ID from the link,
 * trims the site's suffix from file names, and builds the thumbnail address from the ID.
 * FillDownloadDataFromWatchPage runs the base step first and falls back to the page title for the
 * description. It then hands the page to a DailyMotionLinksExtractor.
 */
using System.Text.RegularExpressions;
using System.Threading;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;
using TORMENEX.VideoDownloader.WEB.Abstract;
using TORMENEX.VideoDownloader.WEB.Model.LinksExtractor;

namespace TORMENEX.VideoDownloader.WEB.Model.Providers
{
    /// <summary>
    /// DailyMotion: video links dailymotion.com/video/{id}; the streams come from its JSON API.
    /// </summary>
    internal class DailyMotionProvider : VideoProvider
    {
        private const string thumbnailUrlTemplate = "http://www.dailymotion.com/thumbnail/video/{0}";

        /// <summary>
        /// Only the start of the link is matched, and the ID stops at the first character that is
        /// not a letter or digit. For example, dailymotion.com/video/x7abc_title gives x7abc.
        /// </summary>
        private static readonly Regex watchIdRegex = new Regex(@"^https?://(?:www\.)?dailymotion\.com/video/(?<id>[a-z0-9]+)", RegexOptions.IgnoreCase);

        protected override string GetWatchIdFromUrl(string url)
        {
            // A null link is treated as empty, which gives a null ID rather than an exception.
            Match match = watchIdRegex.Match(url ?? string.Empty);
            return match.Success ? match.Groups["id"].Value : null;
        }

        protected override string RemoveSuffixFromFileName(string fileName)
        {
            // Removes " - Video Dailymotion" only at the very end or just before the extension, so
            // "Clip - Video Dailymotion.mp4" becomes "Clip.mp4".
            return Regex.Replace(fileName, @"\s*-\s*Video Dailymotion(?=\.\w+$|$)", string.Empty, RegexOptions.IgnoreCase);
        }

        protected override string GenerateThumbnailUrlFromWatchId(string watchThumbnailUrlID, VideoLinksExtractor linksExtractor, ProcessingFile processingFile)
        {
            return string.Format(thumbnailUrlTemplate, watchThumbnailUrlID);
        }

        /// <summary>
        /// Without a title of its own, the download takes the page's.
        /// </summary>
        public override void FillDownloadDataFromWatchPage(ProcessingFile processingFile, DownloadData downloadData, string webPageOfWatch, CancellationToken cancellationToken)
        {
            base.FillDownloadDataFromWatchPage(processingFile, downloadData, webPageOfWatch, cancellationToken);

            // A description that the base step already filled is kept; only an empty one is
            // replaced.
            if (string.IsNullOrEmpty(downloadData.Description))
            {
                downloadData.Description = GetTitleFromWatchPage(webPageOfWatch);
            }
            FillDownloadUrlAndTargetFileName(new DailyMotionLinksExtractor(), downloadData, processingFile, webPageOfWatch, cancellationToken);
        }
    }
}
