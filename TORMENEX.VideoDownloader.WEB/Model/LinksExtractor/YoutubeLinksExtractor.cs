/*
 * Finds the stream lists in a watch page, turns each entry into a YoutubeLink, and chooses what to
 * download for a wanted quality. ResolveDownloadLinkByQuality calls ParseLinks and records the
 * page's length as Duration. It then filters the candidates and lets the base class's
 * GetNearestVideoLink pick one. The result is one link for a full stream, or two (video, then
 * audio) for an adaptive one. Duration is set again on each call, so it reflects the last page
 * resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.WEB.Abstract;
using TORMENEX.VideoDownloader.WEB.Model.LinksExtractor.Youtube;

namespace TORMENEX.VideoDownloader.WEB.Model.LinksExtractor
{
    /// <summary>
    /// Reads the stream lists of a watch page's player data: "url_encoded_fmt_stream_map" holds
    /// the full streams, "adaptive_fmts" the video-only and audio-only ones; each is a
    /// comma-separated list of URL-encoded "itag=…&amp;url=…" entries.
    /// </summary>
    internal class YoutubeLinksExtractor : VideoLinksExtractor
    {
        /// <summary>
        /// Captures the still-escaped value of either list key; Matches yields one match for each
        /// list present on the page.
        /// </summary>
        private static readonly Regex streamListRegex = new Regex("\"(?:url_encoded_fmt_stream_map|adaptive_fmts)\":\"(?<streams>[^\"]*)\"");
        /// <summary>
        /// The quote before the digits is optional, so both "length_seconds":"212" and
        /// "length_seconds":212 match and give 212.
        /// </summary>
        private static readonly Regex lengthRegex = new Regex("\"length_seconds\":\"?(?<seconds>\\d+)");

        /// <summary>
        /// Null when the page has no length field.
        /// </summary>
        public TimeSpan? Duration { get; private set; }

        /// <summary>
        /// Picks the mp4 stream nearest the wanted quality: a full stream alone, or an adaptive
        /// video stream followed by the best AAC audio stream. Other formats are taken only when a
        /// page has no mp4 stream.
        /// </summary>
        public override IEnumerable<VideoLink> ResolveDownloadLinkByQuality(string watchId, string title, string cookies, string watchPage, VideoQuality? quality, CancellationToken cancellationToken)
        {
            List<YoutubeLink> links = ParseLinks(watchPage, title);

            Match length = lengthRegex.Match(watchPage);
            // For example, 212 seconds gives 00:03:32.
            Duration = length.Success ? TimeSpan.FromSeconds(int.Parse(length.Groups["seconds"].Value)) : (TimeSpan?)null;

            // Gives the best AAC audio-only stream by bitrate, or null. With itags 139 (48) and
            // 140 (128) present, 140 wins.
            YoutubeLink audio = links.Where(l => l.AdaptiveKind == AdaptiveKind.Audio && l.AudioFormat == AudioFormat.Aac)
                                     .OrderByDescending(l => l.AudioBitrate).FirstOrDefault();
            // Adaptive mp4 video qualifies only when there is audio to pair it with, so a
            // video-only stream is never returned alone; full mp4 streams always qualify.
            List<VideoLink> candidates = links.Where(l => l.VideoFormat == VideoFormat.Mp4
                                                          && (l.AdaptiveKind == AdaptiveKind.None || (l.AdaptiveKind == AdaptiveKind.Video && audio != null)))
                                              .ToList<VideoLink>();
            if (candidates.Count == 0)
            {
                // The fallback accepts full streams of any format, but never adaptive streams.
                candidates = links.Where(l => l.AdaptiveKind == AdaptiveKind.None).ToList<VideoLink>();
            }
            if (candidates.Count == 0)
            {
                throw new Exception(string.Format("no streams found on the page of '{0}'", watchId));
            }

            var video = (YoutubeLink)GetNearestVideoLink(candidates, quality);
            // Audio is non-null here because adaptive video became a candidate only when an audio
            // link existed.
            return video.AdaptiveKind == AdaptiveKind.Video ? new VideoLink[] { video, audio } : new VideoLink[] { video };
        }

        private static List<YoutubeLink> ParseLinks(string watchPage, string title)
        {
            var links = new List<YoutubeLink>();
            foreach (Match streamList in streamListRegex.Matches(watchPage))
            {
                string streams = streamList.Groups["streams"].Value.Replace("\\u0026", "&").Replace("\\/", "/");
                // Empty entries, such as one from a trailing comma, are dropped.
                foreach (string stream in streams.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Dictionary<string, string> fields = stream.Split('&')
                        .Select(pair => pair.Split(new[] { '=' }, 2))
                        .Where(pair => pair.Length == 2)
                        .GroupBy(pair => pair[0])
                        .ToDictionary(g => g.Key, g => Uri.UnescapeDataString(g.First()[1].Replace('+', ' ')));

                    int itag;
                    string url;
                    // An entry is ignored if it has no url, or if its itag is missing or is not a
                    // number.
                    if (fields.TryGetValue("url", out url) && fields.ContainsKey("itag") && int.TryParse(fields["itag"], out itag))
                    {
                        YoutubeLink link = YoutubeLink.Create(itag, url, title);
                        // An itag outside the format table gives null, and that stream is skipped.
                        if (link != null)
                        {
                            links.Add(link);
                        }
                    }
                }
            }
            return links;
        }
    }
}
