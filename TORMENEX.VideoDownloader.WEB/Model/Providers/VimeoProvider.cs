/*
 * Fits Vimeo watch links into the shared provider flow. It takes the numeric ID from the link and
 * strips the site's suffix from file names. Its thumbnail step takes the thumbnail and the
 * duration from the VimeoLinksExtractor it is given and casts to that type.
 * FillDownloadDataFromWatchPage runs the base step and falls back to the page title for the
 * description. It then passes the page to a new VimeoLinksExtractor.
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
    /// Vimeo: video links vimeo.com/{number}; the streams, thumbnail and duration come from the
    /// player's configuration that the page links to.
    /// </summary>
    internal class VimeoProvider : VideoProvider
    {
        /// <summary>
        /// An optional channels/{name}/ part may come before the number, so
        /// vimeo.com/channels/staff/123 gives 123.
        /// </summary>
        private static readonly Regex watchIdRegex = new Regex(@"^https?://(?:www\.)?vimeo\.com/(?:channels/[\w-]+/)?(?<id>\d+)", RegexOptions.IgnoreCase);

        protected override string GetWatchIdFromUrl(string url)
        {
            Match match = watchIdRegex.Match(url ?? string.Empty);
            return match.Success ? match.Groups["id"].Value : null;
        }

        protected override string RemoveSuffixFromFileName(string fileName)
        {
            // Removes " on Vimeo", which needs at least one space before it, only at the end or
            // just before the extension.
            return Regex.Replace(fileName, @"\s+on Vimeo(?=\.\w+$|$)", string.Empty, RegexOptions.IgnoreCase);
        }

        protected override string GenerateThumbnailUrlFromWatchId(string watchThumbnailUrlID, VideoLinksExtractor linksExtractor, ProcessingFile processingFile)
        {
            var vimeoLinksExtractor = (VimeoLinksExtractor)linksExtractor;
            // Besides returning the thumbnail, this step copies the extractor's duration onto the
            // file.
            processingFile.FileDuration = vimeoLinksExtractor.Duration;
            return vimeoLinksExtractor.ThumbnailUrl;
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
            FillDownloadUrlAndTargetFileName(new VimeoLinksExtractor(), downloadData, processingFile, webPageOfWatch, cancellationToken);
        }
    }
}
