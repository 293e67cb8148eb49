/*
 * Base for site-specific video providers, and the registry that picks one for a URL.
 * DetectVideoProvider asks each registered provider, in a fixed order, whether it can extract a
 * watch id from the URL. FillDownloadUrlAndTargetFileName asks a links extractor for stream links
 * and stores the combined stream, or separate video and audio streams, in the download data. It
 * then fetches the thumbnail synchronously and derives the target file name. Subclasses supply id
 * parsing, thumbnail URLs and removal of the site's suffix from names.
 */
using System.IO;

using TORMENEX.Common;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;
using TORMENEX.VideoDownloader.WEB.Model;
using TORMENEX.VideoDownloader.WEB.Model.Core;
using TORMENEX.VideoDownloader.WEB.Model.Dictionaries;
using TORMENEX.VideoDownloader.WEB.Model.Dictionaries.Filters;
using TORMENEX.VideoDownloader.WEB.Model.LinksExtractor.Youtube;
using TORMENEX.VideoDownloader.WEB.Model.Providers;
using System.ComponentModel;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Net;
using System.Text.RegularExpressions;
using TORMENEX.VideoDownloader.Model.Exceptions;
using TORMENEX.Model.DomainModels.Common;

namespace TORMENEX.VideoDownloader.WEB.Abstract
{
    abstract class VideoProvider
    {
        /// <summary>
        /// One shared instance per provider is created for the process. Detection takes the first
        /// provider whose GetWatchIdFromUrl accepts a URL, so order matters when two could match.
        /// </summary>
        private static VideoProvider[] providers = new VideoProvider[] { new TORMENEX.VideoDownloader.WEB.Model.YoutubePageParser(),
                                                                         new TORMENEX.VideoDownloader.WEB.Model.Providers.DailyMotionProvider(),
                                                                         new TORMENEX.VideoDownloader.WEB.Model.Providers.VimeoProvider(),
                                                                         new TORMENEX.VideoDownloader.WEB.Model.Providers.FacebookProvider()
                                                                        };

        protected abstract string GenerateThumbnailUrlFromWatchId(string watchThumbnailUrlID, VideoLinksExtractor linksExtractor, ProcessingFile processingFile);
        protected abstract string RemoveSuffixFromFileName(string fileName);
        protected abstract string GetWatchIdFromUrl(string url);

        public bool SupportQualitySelector { get; protected set; }
        
        public VideoProvider() 
        {
            this.SupportQualitySelector = true;
        }

        public static VideoProvider DetectVideoProvider(string url)
        {
            // Returns null when no provider recognizes the URL.
            return providers.Where(p => p.IsWatchIdUrl(url)).FirstOrDefault();
        }

        public virtual void FillDownloadDataFromWatchPage(ProcessingFile processingFile, DownloadData downloadData, string webPageOfWatch, CancellationToken cancellationToken)
        {
            // The base only rejects a null or empty page, naming the URL in the exception; it
            // fills nothing.
            if (String.IsNullOrEmpty(webPageOfWatch))
            {
                throw new Exception(String.Format("web page for url '{0}' is empty", downloadData.Url));
            }
        }

        /// <summary>
        /// Singleline lets the title span line breaks. The lazy group between the two \s* parts
        /// drops leading and trailing whitespace.
        /// </summary>
        private static readonly Regex titleRegex = new Regex(@"<title>\s*(?<title>.*?)\s*</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        /// <summary>
        /// The watch page's title without the site's suffix; empty when the page has none.
        /// </summary>
        public string GetTitleFromWatchPage(string webPageOfWatch)
        {
            Match match = titleRegex.Match(webPageOfWatch ?? string.Empty);
            return match.Success ? RemoveSuffixFromFileName(WebUtility.HtmlDecode(match.Groups["title"].Value)) : string.Empty;
        }

        public bool IsWatchIdUrl(string url)
        {
            return !String.IsNullOrEmpty(this.GetWatchIdFromUrl(url));
        }

        protected void FillDownloadUrlAndTargetFileName(VideoLinksExtractor linksExtractor, DownloadData downloadData, ProcessingFile processingFile, string webPageOfWatch, CancellationToken cancellationToken)
        {
            string watchId = GetWatchIdFromUrl(downloadData.Url);
            VideoLink[] downloadLinks = linksExtractor.ResolveDownloadLinkByQuality(watchId, 
                                                                                     downloadData.Description, 
                                                                                     downloadData.Cookies,
                                                                                     webPageOfWatch,
                                                                                     downloadData.VideoQuality, cancellationToken).ToArray();

            // The first link is the main one; with zero links this index throws
            // IndexOutOfRangeException.
            var downloadLink = downloadLinks[0];
            // One link is treated as a single combined stream. With two or more, the first is
            // stored as video and the second as audio, and any further links are ignored.
            if (downloadLinks.Length == 1)
            {
                downloadData.DownloadUrl.FullStreamUrl = downloadLink.OriginalUri;
            }
            else
            {
                downloadData.DownloadUrl.VideoStreamUrl = downloadLink.OriginalUri;
                downloadData.DownloadUrl.VideoFileExtension = downloadLink.FileExtension;
                downloadData.DownloadUrl.AudioStreamUrl = downloadLinks[1].OriginalUri;
                downloadData.DownloadUrl.AudioFileExtension = downloadLinks[1].FileExtension;
                
            }
            // Replaces the requested quality with the chosen link's resolution cast to
            // VideoQuality. A resolution of 0 or less leaves it null.
            downloadData.VideoQuality = downloadLink.Resolution > 0 ? (VideoQuality?)downloadLink.Resolution : null;

            //WatchId hash
            string watchThumbnailUrlId = GetWatchIdFromUrl(downloadData.Url);
            //URL for screenshot of page
            string thumbnailUrl = GenerateThumbnailUrlFromWatchId(watchThumbnailUrlId, linksExtractor, processingFile);

            processingFile.ScreenShot = new VideoScreenShot(ObjectID.Create(VideoScreenShot.GenerateUniqueCode(watchThumbnailUrlId)), thumbnailUrl);
            
            using (var screenShotDownloader = new DownloaderSession(DownloaderSessionParameters.CreateForData(new Uri(thumbnailUrl), downloadData.Cookies, cancellationToken)))
            {
                // Blocks the calling thread until the handle returned by Start is signaled. The
                // session uses the download data's cookies and the caller's token.
                screenShotDownloader.Start(false).WaitOne();

                processingFile.ScreenShot.ImagesBytes = screenShotDownloader.DownloadedResult.ResultData;
            }

            // The name comes from the first link, so for split streams it carries the video's
            // extension.
            processingFile.TargetFileName = GetFileNameForDownload(downloadLink);
        }

        /// <summary>
        /// Normalizes the name, lets the subclass strip the suffix, then inserts the resolution
        /// before the extension. If these steps yield "Clip.mp4" with Resolution 720, the result is
        /// "Clip_(720).mp4"; with Resolution 0 it stays "Clip.mp4".
        /// </summary>
        protected string GetFileNameForDownload(VideoLink downloadLink)
        {
            string result = Common.Utils.NormalizeFileName(downloadLink.FullName, downloadLink.FileExtension);
            result = RemoveSuffixFromFileName(result);
            result = String.Format("{0}{1}{2}", Path.GetFileNameWithoutExtension(result), downloadLink.Resolution > 0 ? string.Format("_({0})", downloadLink.Resolution) : "", Path.GetExtension(result));
            return result;
        }
    }
}
