/*
 * Fits Facebook video links into the shared provider flow. It takes the numeric video ID from
 * either link form, strips the site's suffix from file names, and hands the download to a
 * FacebookLinksExtractor. The constructor turns quality choice off. The thumbnail step casts the
 * extractor it is given to FacebookLinksExtractor, so any other type makes that cast throw.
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
    /// Facebook: video links facebook.com/video.php?v={id} or …/videos/{id}; the Graph API gives
    /// one stream, so no quality can be chosen.
    /// </summary>
    internal class FacebookProvider : VideoProvider
    {
        private static readonly Regex watchIdRegex = new Regex(@"^https?://(?:(?:www|m)\.)?facebook\.com/(?:video\.php\?(?:[^#]*&)?v=|[\w.-]+/videos/(?:[\w.-]+/)?)(?<id>\d+)", RegexOptions.IgnoreCase);

        public FacebookProvider()
        {
            SupportQualitySelector = false;
        }

        protected override string GetWatchIdFromUrl(string url)
        {
            // A null link is treated as empty, which gives a null ID rather than an exception.
            Match match = watchIdRegex.Match(url ?? string.Empty);
            return match.Success ? match.Groups["id"].Value : null;
        }

        protected override string RemoveSuffixFromFileName(string fileName)
        {
            // Removes "| Facebook" with any spaces around the bar, only at the end or just before
            // the extension.
            return Regex.Replace(fileName, @"\s*\|\s*Facebook(?=\.\w+$|$)", string.Empty, RegexOptions.IgnoreCase);
        }

        protected override string GenerateThumbnailUrlFromWatchId(string watchThumbnailUrlID, VideoLinksExtractor linksExtractor, ProcessingFile processingFile)
        {
            var facebookLinksExtractor = (FacebookLinksExtractor)linksExtractor;
            // Besides returning the thumbnail, this step copies the extractor's duration onto the
            // file.
            processingFile.FileDuration = facebookLinksExtractor.Duration;
            return facebookLinksExtractor.ThumbnailUrl;
        }

        /// <summary>
        /// The name comes from the Graph API, so the page is only checked.
        /// </summary>
        public override void FillDownloadDataFromWatchPage(ProcessingFile processingFile, DownloadData downloadData, string webPageOfWatch, CancellationToken cancellationToken)
        {
            base.FillDownloadDataFromWatchPage(processingFile, downloadData, webPageOfWatch, cancellationToken);

            FillDownloadUrlAndTargetFileName(new FacebookLinksExtractor(), downloadData, processingFile, webPageOfWatch, cancellationToken);
        }
    }
}
