/*
 * Reads YouTube pages with static, precompiled regular expressions and keeps no instance state. As
 * a provider, it takes the 11-character id from a watch link, strips the site's title suffix and
 * fills download data from a watch page: the base check comes first, then the page title stands in
 * for a missing description, then the shared base routine resolves links with a new
 * YoutubeLinksExtractor. The thumbnail step reads the duration from that same extractor after its
 * links are resolved. Result, channel-hint and suggestion texts are split into items whose fields
 * are matched one regex at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.WEB.Abstract;
using TORMENEX.VideoDownloader.WEB.Model.LinksExtractor;

namespace TORMENEX.VideoDownloader.WEB.Model
{
    /// <summary>
    /// The YouTube site: as a video provider it knows its watch links and reads its watch pages;
    /// it also reads its result pages, channel hints and search suggestions. Every reader gives an
    /// empty result for an empty page.
    /// </summary>
    internal class YoutubePageParser : VideoProvider
    {
        private const string thumbnailUrlTemplate = "https://i.ytimg.com/vi/{0}/mqdefault.jpg";

        /// <summary>
        /// The 11-character video id of a watch, embed or short link.
        /// </summary>
        internal static readonly Regex WatchIdRegex = new Regex(@"^https?://(?:(?:www|m)\.)?(?:youtube\.com/(?:watch\?(?:[^#]*&)?v=|embed/|v/)|youtu\.be/)(?<id>[\w-]{11})", RegexOptions.IgnoreCase);

        /// <summary>
        /// Each item runs lazily up to the next lockup div or the closing &lt;/ol&gt;; the
        /// lookahead leaves that div unconsumed so it starts the next match.
        /// </summary>
        private static readonly Regex itemRegex = new Regex("<div class=\"yt-lockup yt-lockup-(?<kind>video|channel|playlist)\" data-context-item-id=\"(?<id>[^\"]+)\">(?<item>.*?)(?=<div class=\"yt-lockup |</ol>)", RegexOptions.Singleline);
        private static readonly Regex titleRegex = new Regex("<h3 class=\"yt-lockup-title\"><a href=\"/(?<href>[^\"]+)\" title=\"(?<title>[^\"]*)\"");
        private static readonly Regex thumbnailRegex = new Regex("<img src=\"(?<src>[^\"]+)\"");
        private static readonly Regex durationRegex = new Regex("<span class=\"video-time\">(?<duration>[\\d:]+)</span>");
        private static readonly Regex bylineRegex = new Regex("<div class=\"yt-lockup-byline\">[^<]*<a href=\"/(?<href>[^\"]+)\"[^>]*>(?<title>[^<]*)</a>");
        /// <summary>
        /// Matches only when the upload text and the view count are the first two list entries, in
        /// that order.
        /// </summary>
        private static readonly Regex metaRegex = new Regex("<ul class=\"yt-lockup-meta-info\"><li>(?<uploaded>[^<]*)</li><li>(?<views>[\\d,. ]+) views</li></ul>");
        private static readonly Regex descriptionRegex = new Regex("<div class=\"yt-lockup-description\">(?<memo>.*?)</div>", RegexOptions.Singleline);
        /// <summary>
        /// The largest data-page value found is taken as the page count.
        /// </summary>
        private static readonly Regex pageRegex = new Regex("data-page=\"(?<page>\\d+)\"");
        private static readonly Regex uploadedRegex = new Regex(@"(?<count>\d+) (?<unit>minute|hour|day|week|month|year)s? ago");
        /// <summary>
        /// A JSON string directly followed by ",0"; the escape alternative keeps sequences such as
        /// \" inside the captured text.
        /// </summary>
        private static readonly Regex hintRegex = new Regex("\\[\"(?<text>(?:[^\"\\\\]|\\\\.)*)\",0");
        private static readonly Regex tagRegex = new Regex("<[^>]+>");

        protected override string GetWatchIdFromUrl(string url)
        {
            // A null URL is matched as empty and yields null, so IsWatchIdUrl is false.
            Match match = WatchIdRegex.Match(url ?? string.Empty);
            return match.Success ? match.Groups["id"].Value : null;
        }

        protected override string RemoveSuffixFromFileName(string fileName)
        {
            // The suffix is removed only at the end or just before an extension: "Clip -
            // YouTube.mp4" becomes "Clip.mp4", while "YouTube" elsewhere in the name stays.
            return Regex.Replace(fileName, @"\s*-\s*YouTube(?=\.\w+$|$)", string.Empty, RegexOptions.IgnoreCase);
        }

        protected override string GenerateThumbnailUrlFromWatchId(string watchThumbnailUrlID, VideoLinksExtractor linksExtractor, ProcessingFile processingFile)
        {
            // The cast needs a YoutubeLinksExtractor, as FillDownloadDataFromWatchPage passes; the
            // base calls this after resolving links with that extractor.
            processingFile.FileDuration = ((YoutubeLinksExtractor)linksExtractor).Duration;
            return string.Format(thumbnailUrlTemplate, watchThumbnailUrlID);
        }

        /// <summary>
        /// Without a title of its own, the download takes the page's.
        /// </summary>
        public override void FillDownloadDataFromWatchPage(ProcessingFile processingFile, DownloadData downloadData, string webPageOfWatch, CancellationToken cancellationToken)
        {
            // Throws on an empty page before any field is written.
            base.FillDownloadDataFromWatchPage(processingFile, downloadData, webPageOfWatch, cancellationToken);

            if (string.IsNullOrEmpty(downloadData.Description))
            {
                downloadData.Description = GetTitleFromWatchPage(webPageOfWatch);
            }
            // The description must be set first, because the base passes it to the extractor as
            // the title.
            FillDownloadUrlAndTargetFileName(new YoutubeLinksExtractor(), downloadData, processingFile, webPageOfWatch, cancellationToken);
        }

        /// <summary>
        /// The videos of a result, channel or landing page; only a search is paged, so only its
        /// pages are counted.
        /// </summary>
        public YoutubeWatch[] Parse(YoutubePageType pageType, string html, out int pagesCount)
        {
            // Set before the empty check because an out parameter must be assigned on every
            // return.
            pagesCount = 0;
            if (string.IsNullOrEmpty(html))
            {
                return new YoutubeWatch[0];
            }

            if (pageType == YoutubePageType.Search)
            {
                // DefaultIfEmpty(0) gives 0 when there are no page markers, where Max would throw
                // on an empty sequence.
                pagesCount = pageRegex.Matches(html).Cast<Match>().Select(m => int.Parse(m.Groups["page"].Value)).DefaultIfEmpty(0).Max();
            }

            // Channel and playlist items are skipped.
            return itemRegex.Matches(html).Cast<Match>()
                .Where(m => m.Groups["kind"].Value == "video")
                .Select(m => ParseWatch(m.Groups["id"].Value, m.Groups["item"].Value))
                .ToArray();
        }

        public IEnumerable<YoutubeChannel> ParseChannelsHints(string html)
        {
            // Channel items without a title link are dropped.
            return itemRegex.Matches(html ?? string.Empty).Cast<Match>()
                .Where(m => m.Groups["kind"].Value == "channel")
                .Select(m => titleRegex.Match(m.Groups["item"].Value))
                .Where(m => m.Success)
                .Select(m => CreateChannel(m.Groups["href"].Value, m.Groups["title"].Value))
                .ToArray();
        }

        /// <summary>
        /// Reads the suggestion service's answer, window.google.ac.h(["text",[["suggestion",0],…],…]).
        /// </summary>
        public IEnumerable<YoutubeWatchHint> ParseWatchesHints(string text)
        {
            // Regex.Unescape turns JSON escapes back into characters; the same text fills both
            // hint fields.
            return hintRegex.Matches(text ?? string.Empty).Cast<Match>()
                .Select(m => Regex.Unescape(m.Groups["text"].Value))
                .Select(hint => new YoutubeWatchHint(hint, hint))
                .ToArray();
        }

        private static YoutubeWatch ParseWatch(string id, string item)
        {
            // Without a title match, the group's value is empty, so the watch gets an empty title.
            var watch = new YoutubeWatch(id, WebUtility.HtmlDecode(titleRegex.Match(item).Groups["title"].Value));

            Match thumbnail = thumbnailRegex.Match(item);
            if (thumbnail.Success)
            {
                watch.ScreenShot = new VideoScreenShot(id, WebUtility.HtmlDecode(thumbnail.Groups["src"].Value));
            }

            Match duration = durationRegex.Match(item);
            if (duration.Success)
            {
                // Each part folds in base 60: "1:02:03" gives 1, then 62, then 3723 seconds.
                watch.Duration = duration.Groups["duration"].Value.Split(':').Aggregate(TimeSpan.Zero, (sum, part) => TimeSpan.FromSeconds(sum.TotalSeconds * 60 + int.Parse(part)));
            }

            Match byline = bylineRegex.Match(item);
            if (byline.Success)
            {
                watch.Channel = CreateChannel(byline.Groups["href"].Value, byline.Groups["title"].Value);
            }

            Match meta = metaRegex.Match(item);
            if (meta.Success)
            {
                watch.UploadDate = meta.Groups["uploaded"].Value;
                watch.UploadDateUTC = GetUploadDateUTC(watch.UploadDate);
                int views;
                // "1,234,567" becomes 1234567; digits that do not fit an int, or none at all, give
                // int.MaxValue.
                watch.ViewsCount = int.TryParse(Regex.Replace(meta.Groups["views"].Value, @"\D", string.Empty), out views) ? views : int.MaxValue;
            }

            // Tags are removed before decoding, so an encoded "&lt;b&gt;" ends up as the literal
            // text "<b>". Without a description, Memo is empty.
            watch.Memo = WebUtility.HtmlDecode(tagRegex.Replace(descriptionRegex.Match(item).Groups["memo"].Value, string.Empty)).Trim();
            return watch;
        }

        /// <summary>
        /// "user/Name", "channel/UC…" or "show/Name", which is also the channel's path on the site.
        /// </summary>
        private static YoutubeChannel CreateChannel(string href, string title)
        {
            // "channel/UC1/videos" gives the id "channel/UC1" of type Channel; any first part
            // other than "channel" or "show" is taken as a User, and an href without a slash gives
            // "Name/".
            string[] parts = href.Split('/');
            YoutubeChannelType channelType = parts[0] == "channel" ? YoutubeChannelType.Channel : parts[0] == "show" ? YoutubeChannelType.Show : YoutubeChannelType.User;
            return new YoutubeChannel(parts[0] + "/" + (parts.Length > 1 ? parts[1] : string.Empty), WebUtility.HtmlDecode(title), channelType);
        }

        /// <summary>
        /// "3 days ago" counted back from now; now for any other text.
        /// </summary>
        private static DateTime GetUploadDateUTC(string uploadDate)
        {
            DateTime now = DateTime.UtcNow;
            // Not anchored, so "Streamed 2 hours ago" also matches.
            Match match = uploadedRegex.Match(uploadDate);
            if (!match.Success)
            {
                return now;
            }

            // The group holds digits only, so parsing fails only on numbers beyond int range.
            int count = int.Parse(match.Groups["count"].Value, CultureInfo.InvariantCulture);
            switch (match.Groups["unit"].Value)
            {
                case "minute": return now.AddMinutes(-count);
                case "hour": return now.AddHours(-count);
                case "day": return now.AddDays(-count);
                // A week counts as seven days.
                case "week": return now.AddDays(-7 * count);
                case "month": return now.AddMonths(-count);
                // The unit group allows only six words, so this branch is reached only for "year".
                default: return now.AddYears(-count);
            }
        }
    }
}
