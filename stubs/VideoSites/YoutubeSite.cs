// Part of the stand-in for the video sites (see Program.cs): YouTube and its suggestion service.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace VideoSites
{
    /// <summary>
    /// YouTube as the program reads it: result, channel and playlist pages of "yt-lockup" items
    /// with a pager, watch pages whose player data lists the streams, thumbnails, and the
    /// suggestion service's JSONP answer.
    /// </summary>
    internal sealed class YoutubeSite
    {
        private const int PageSize = 4;

        private static readonly string[][] fullStreams =
        {
            new[] { "22", "full-720.mp4", "video/mp4; codecs=\"avc1.64001F, mp4a.40.2\"", "quality=hd720" },
            new[] { "18", "full-360.mp4", "video/mp4; codecs=\"avc1.42001E, mp4a.40.2\"", "quality=medium" }
        };

        private static readonly string[][] adaptiveStreams =
        {
            new[] { "137", "video-1080.mp4", "video/mp4; codecs=\"avc1.640028\"", "size=1920x1080" },
            new[] { "135", "video-480.mp4", "video/mp4; codecs=\"avc1.4d401f\"", "size=854x480" },
            new[] { "133", "video-240.mp4", "video/mp4; codecs=\"avc1.4d4015\"", "size=426x240" },
            new[] { "140", "audio.m4a", "audio/mp4; codecs=\"mp4a.40.2\"", "bitrate=128000" }
        };

        public bool AnswerPage(Exchange exchange)
        {
            switch (exchange.Path)
            {
                case "/":
                    return SendPage(exchange, "YouTube", Catalogue.Videos.OrderByDescending(v => v.Views).Take(8).Select(VideoItem), 0, null);
                case "/results":
                    return AnswerResults(exchange);
                case "/watch":
                    return AnswerWatch(exchange);
                case "/playlist":
                    Playlist playlist = Catalogue.Playlists.FirstOrDefault(p => p.Id == exchange.Query["list"]);
                    return playlist != null && SendPage(exchange, playlist.Title + " - YouTube", playlist.VideoIds.Select(Catalogue.FindVideo).Select(VideoItem), 0, null);
            }

            Match channelPath = Regex.Match(exchange.Path, "^/(?<path>(?:user|channel|show)/[^/]+)(?:/(?<tab>videos|featured|favorites|search))?/?$");
            Channel channel = Catalogue.Channels.FirstOrDefault(c => channelPath.Success && c.Path == channelPath.Groups["path"].Value);
            if (channel == null)
            {
                return false;
            }

            string tab = channelPath.Groups["tab"].Value;
            IEnumerable<Video> videos = tab == "favorites"
                ? channel.Favorites.Select(Catalogue.FindVideo)
                : Catalogue.Videos.Where(v => v.Channel == channel && (tab != "search" || Matches(v, Words(exchange.Query["query"])))).OrderBy(v => v.HoursAgo);
            return SendPage(exchange, channel.Title + " - YouTube", videos.Select(VideoItem), 0, null);
        }

        public bool AnswerThumbnail(Exchange exchange)
        {
            Match path = Regex.Match(exchange.Path, @"^/vi/(?<id>[\w-]{11})/\w+\.jpg$");
            // Every video the catalogue knows gets the same thumb.jpg, whatever size name the path
            // asks for. i.ytimg.com serves each video's own picture.
            return path.Success && Catalogue.FindVideo(path.Groups["id"].Value) != null && exchange.SendFile(System.IO.Path.Combine(exchange.MediaFolder, "thumb.jpg"));
        }

        /// <summary>
        /// Up to ten titles of the catalogue holding the text, most viewed first.
        /// </summary>
        public bool AnswerSuggestions(Exchange exchange)
        {
            if (exchange.Path != "/complete/search")
            {
                return false;
            }

            string text = exchange.Query["q"] ?? string.Empty;
            IEnumerable<string> suggestions = Catalogue.Videos.OrderByDescending(v => v.Views).Select(v => v.Title.ToLowerInvariant())
                .Concat(Catalogue.Channels.Select(c => c.Title.ToLowerInvariant()))
                .Where(title => text.Length > 0 && title.Contains(text.ToLowerInvariant())).Distinct().Take(10);
            string answer = string.Format("window.google.ac.h([{0},[{1}],{{\"k\":1}}])", Json(text), string.Join(",", suggestions.Select(s => "[" + Json(s) + ",0]")));
            return exchange.Send(200, "text/javascript", answer);
        }

        /// <summary>
        /// Videos holding every word of the query, kept by the filters, sorted and cut into pages;
        /// a query ending in ",channel" or the "channel" filter gives channels, "playlist" gives
        /// playlists.
        /// </summary>
        private bool AnswerResults(Exchange exchange)
        {
            string query = exchange.Query["q"] ?? string.Empty;
            string[] filters = (exchange.Query["filters"] ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Match channelQuery = Regex.Match(query, @"^(?<text>.*?)\s*,\s*channel$");
            string[] words = Words(channelQuery.Success ? channelQuery.Groups["text"].Value : query);
            string title = query + " - YouTube";

            if (channelQuery.Success || filters.Contains("channel"))
            {
                return SendPage(exchange, title, Catalogue.Channels.Where(c => words.All(w => c.Title.ToLowerInvariant().Contains(w) || c.Path.ToLowerInvariant().Contains(w))).Select(ChannelItem), 0, null);
            }
            if (filters.Contains("playlist"))
            {
                return SendPage(exchange, title, Catalogue.Playlists.Where(p => words.All(w => p.Title.ToLowerInvariant().Contains(w))).Select(PlaylistItem), 0, null);
            }

            List<Video> videos = Catalogue.Videos.Where(v => Matches(v, words) && filters.All(f => Passes(v, f))).ToList();
            switch (exchange.Query["search_sort"])
            {
                case "video_date_uploaded":
                    videos = videos.OrderBy(v => v.HoursAgo).ToList();
                    break;
                case "video_view_count":
                    videos = videos.OrderByDescending(v => v.Views).ToList();
                    break;
                case "video_avg_rating":
                    videos = videos.OrderByDescending(v => v.Rating).ToList();
                    break;
            }

            int page;
            if (!int.TryParse(exchange.Query["page"], out page) || page < 1)
            {
                page = 1;
            }
            int pagesCount = (videos.Count + PageSize - 1) / PageSize;
            string pageLink = "/results?q=" + Uri.EscapeDataString(query)
                + (filters.Length > 0 ? "&filters=" + string.Join(",", filters) : string.Empty)
                + (exchange.Query["search_sort"] != null ? "&search_sort=" + exchange.Query["search_sort"] : string.Empty);
            return SendPage(exchange, title, videos.Skip((page - 1) * PageSize).Take(PageSize).Select(VideoItem), pagesCount, pageLink);
        }

        private bool AnswerWatch(Exchange exchange)
        {
            Video video = Catalogue.FindVideo(exchange.Query["v"]);
            if (video == null)
            {
                return false;
            }

            string args = string.Format("{{\"video_id\":{0},\"title\":{1},\"length_seconds\":\"{2}\",\"url_encoded_fmt_stream_map\":\"{3}\",\"adaptive_fmts\":\"{4}\"}}",
                Json(video.Id), Json(video.Title), video.Seconds, StreamList(exchange, video, fullStreams), StreamList(exchange, video, adaptiveStreams));
            return exchange.SendHtml(string.Format(
                "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{0} - YouTube</title><meta name=\"title\" content=\"{0}\"></head><body>\n" +
                "<div id=\"player\"></div><script>var ytplayer = ytplayer || {{}};ytplayer.config = {{\"args\":{1}}};</script>\n" +
                "<p id=\"eow-description\">{2}</p></body></html>",
                WebUtility.HtmlEncode(video.Title), args, WebUtility.HtmlEncode(video.Description)));
        }

        /// <summary>
        /// Comma-separated "itag=…&amp;url=…&amp;type=…" entries, with '&amp;' written as \u0026 as in
        /// the page's JSON.
        /// </summary>
        private static string StreamList(Exchange exchange, Video video, string[][] streams)
        {
            return string.Join(",", streams.Select(s => string.Format("itag={0}&url={1}&type={2}&{3}", s[0],
                Uri.EscapeDataString(string.Format("{0}media/{1}?id={2}&itag={3}", exchange.BaseUrl, s[1], video.Id, s[0])), Uri.EscapeDataString(s[2]), s[3])))
                .Replace("&", "\\u0026");
        }

        private static bool SendPage(Exchange exchange, string title, IEnumerable<string> items, int pagesCount, string pageLink)
        {
            var html = new StringBuilder();
            html.AppendFormat("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{0}</title></head><body>\n<ol class=\"item-section\">\n", WebUtility.HtmlEncode(title));
            foreach (string item in items)
            {
                html.Append(item).Append('\n');
            }
            html.Append("</ol>\n");
            if (pagesCount > 0)
            {
                html.Append("<div class=\"search-pager\">");
                for (int page = 1; page <= pagesCount; page++)
                {
                    html.AppendFormat("<a href=\"{0}&amp;page={1}\" class=\"yt-uix-button\" data-page=\"{1}\">{1}</a>", WebUtility.HtmlEncode(pageLink), page);
                }
                html.Append("</div>\n");
            }
            html.Append("</body></html>");
            return exchange.SendHtml(html.ToString());
        }

        private static string VideoItem(Video video)
        {
            return string.Format(CultureInfo.InvariantCulture,
                "<li><div class=\"yt-lockup yt-lockup-video\" data-context-item-id=\"{0}\">" +
                "<div class=\"yt-lockup-thumbnail\"><a href=\"/watch?v={0}\"><img src=\"https://i.ytimg.com/vi/{0}/mqdefault.jpg\" alt=\"\"><span class=\"video-time\">{1}</span></a></div>" +
                "<div class=\"yt-lockup-content\"><h3 class=\"yt-lockup-title\"><a href=\"/watch?v={0}\" title=\"{2}\">{2}</a></h3>" +
                "<div class=\"yt-lockup-byline\">by <a href=\"/{3}\" class=\"g-hovercard\">{4}</a></div>" +
                "<div class=\"yt-lockup-meta\"><ul class=\"yt-lockup-meta-info\"><li>{5}</li><li>{6:N0} views</li></ul></div>" +
                "<div class=\"yt-lockup-description\">{7}</div></div></div></li>",
                video.Id, Duration(video.Seconds), WebUtility.HtmlEncode(video.Title), video.Channel.Path, WebUtility.HtmlEncode(video.Channel.Title),
                Ago(video.HoursAgo), video.Views, WebUtility.HtmlEncode(video.Description));
        }

        private static string ChannelItem(Channel channel)
        {
            return string.Format("<li><div class=\"yt-lockup yt-lockup-channel\" data-context-item-id=\"{0}\"><div class=\"yt-lockup-content\">" +
                "<h3 class=\"yt-lockup-title\"><a href=\"/{1}\" title=\"{2}\">{2}</a></h3><div class=\"yt-lockup-meta\">{3} videos</div></div></div></li>",
                channel.Id, channel.Path, WebUtility.HtmlEncode(channel.Title), Catalogue.Videos.Count(v => v.Channel == channel));
        }

        private static string PlaylistItem(Playlist playlist)
        {
            return string.Format("<li><div class=\"yt-lockup yt-lockup-playlist\" data-context-item-id=\"{0}\"><div class=\"yt-lockup-content\">" +
                "<h3 class=\"yt-lockup-title\"><a href=\"/playlist?list={0}\" title=\"{1}\">{1}</a></h3></div></div></li>",
                playlist.Id, WebUtility.HtmlEncode(playlist.Title));
        }

        private static bool Matches(Video video, string[] words)
        {
            string text = (video.Title + " " + video.Description + " " + video.Channel.Title).ToLowerInvariant();
            return words.All(text.Contains);
        }

        private static bool Passes(Video video, string filter)
        {
            switch (filter)
            {
                case "short": return video.Seconds < 240;
                case "long": return video.Seconds > 1200;
                case "hour": return video.HoursAgo <= 1;
                case "today": return video.HoursAgo <= 24;
                case "week": return video.HoursAgo <= 24 * 7;
                case "month": return video.HoursAgo <= 24 * 31;
                case "year": return video.HoursAgo <= 24 * 365;
                case "video": return true;
                default: return video.Features.Split(' ').Contains(filter);
            }
        }

        private static string[] Words(string text)
        {
            return Regex.Split((text ?? string.Empty).ToLowerInvariant(), @"[^\p{L}\p{N}#+]+").Where(w => w.Length > 0).ToArray();
        }

        private static string Duration(int seconds)
        {
            var time = TimeSpan.FromSeconds(seconds);
            return time.TotalHours >= 1 ? string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds) : string.Format("{0}:{1:00}", time.Minutes, time.Seconds);
        }

        private static string Ago(int hours)
        {
            if (hours < 24) return Plural(hours, "hour");
            if (hours < 24 * 14) return Plural(hours / 24, "day");
            if (hours < 24 * 60) return Plural(hours / 24 / 7, "week");
            if (hours < 24 * 365) return Plural(hours / 24 / 30, "month");
            return Plural(hours / 24 / 365, "year");
        }

        private static string Plural(int count, string unit)
        {
            return string.Format("{0} {1}{2} ago", count, unit, count == 1 ? string.Empty : "s");
        }

        internal static string Json(string text)
        {
            var json = new StringBuilder("\"");
            foreach (char c in text)
            {
                if (c == '"' || c == '\\') json.Append('\\').Append(c);
                else if (c < ' ' || c == '<' || c == '>' || c == '&') json.AppendFormat("\\u{0:x4}", (int)c);
                else json.Append(c);
            }
            return json.Append('"').ToString();
        }
    }
}
