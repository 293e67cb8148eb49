/*
 * Fetches a DailyMotion video's stream fields as JSON, pulls each quality-tagged MP4 URL out with
 * a regex and maps its quality token to a VideoQuality. It then hands these candidates to the base
 * class's GetNearestVideoLink, so the caller receives a single link chosen for the requested
 * quality. The web client comes from DownloaderSession using the caller's cookies and is disposed
 * after the download.
 */
namespace TORMENEX.VideoDownloader.WEB.Model.LinksExtractor
{
    using System;
    using System.Linq;
    using System.Threading;
    using TORMENEX.VideoDownloader.WEB.Model.LinksExtractor.DailyMotion;
    using TORMENEX.VideoDownloader.Model.DomainModels.Common;
    using System.Text.RegularExpressions;
    using System.Collections.Generic;
    using TORMENEX.VideoDownloader.WEB.Model.Core;
    using TORMENEX.VideoDownloader.WEB.Abstract;

    internal class DailyMotionLinksExtractor : VideoLinksExtractor
    {
        /// <summary>
        /// {0} receives the watch id; the fields list limits the JSON response to the title and the
        /// H.264 stream URLs.
        /// </summary>
        private const string linksUrlTemplate = @"http://www.dailymotion.com/json/video/{0}?fields=title,stream_h264_url,stream_h264_ld_url,stream_h264_hq_url,stream_h264_hd_url,stream_h264_hd1080_url";
        /// <summary>
        /// For each stream field, captures the token between the codec and "_url" as quality (e.g.
        /// "ld" from stream_h264_ld_url), the whole URL, the path segment after cdn\/ as resolution
        /// and ".mp4" as extension; JSON writes slashes as \/, hence the doubled backslashes.
        /// stream_h264_url has no middle token, so it never matches.
        /// </summary>
        private readonly Regex jsonParserRegex = new Regex("\"stream_[^_]+?_(?<quality>[^\"_]+?)_[^ \"]+?\":\"(?<url>[^\"]+?cdn\\\\/(?<resolution>[^\\\\]+?)\\\\/video[^.]+?(?<extension>[.]mp4)[^\"]+?)\"");

        public override IEnumerable<VideoLink> ResolveDownloadLinkByQuality(string watchId, string title, string cookies, string watchPage, VideoQuality? quality, CancellationToken cancellationToken)
        {
            var result = new List<VideoLink>();
            using (var client = DownloaderSession.CreateWebClient(cookies))
            {
                var linksUrl = string.Format(linksUrlTemplate, watchId);
                var json = client.DownloadString(linksUrl);
                var matches = jsonParserRegex.Matches(json);
                var resultList = new List<VideoLink>(10);
                foreach (Match item in matches)
                {
                    var linkQuality = item.Groups["quality"].Value;
                    // Removing every backslash turns JSON-escaped "\/" back into "/".
                    var url = item.Groups["url"].Value.Replace(@"\", "");
                    var extension = item.Groups["extension"].Value;

                    VideoQuality? linkResolution = null;
                    // Any token not listed here leaves linkResolution null, and that stream is
                    // skipped.
                    switch (linkQuality)
                    {
                        case "ld":
                            linkResolution = VideoQuality.p240;
                            break;
                        case "hq":
                            linkResolution = VideoQuality.p480;
                            break;
                        case "hd":
                            linkResolution = VideoQuality.p720;
                            break;
                        case "hd1080":
                            linkResolution = VideoQuality.p1080;
                            break;
                        default:
                            break;
                    }

                    if (linkResolution.HasValue)
                    {
                        // The enum's underlying integer is stored as the link's resolution.
                        VideoLink videoLink = new DailyMotionLink(url, (int)linkResolution, title, extension);
                        resultList.Add(videoLink);
                    }
                }
                // Only the one candidate picked for the requested quality is added, even when
                // several streams matched.
                var resultVideoLink = GetNearestVideoLink(resultList, quality);
                result.Add(resultVideoLink);
            }

            return result.ToArray();
        }
    }
}
