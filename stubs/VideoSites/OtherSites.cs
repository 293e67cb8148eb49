// Part of the stand-in for the video sites (see Program.cs): DailyMotion, Vimeo and Facebook.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace VideoSites
{
    /// <summary>
    /// DailyMotion, Vimeo and Facebook as the program reads them: watch pages, and the stream lists
    /// of DailyMotion's JSON API, Vimeo's player configuration and Facebook's Graph API.
    /// </summary>
    internal static class OtherSites
    {
        /// <summary>
        /// DailyMotion's stream fields and the heights they stand for.
        /// </summary>
        private static readonly Dictionary<string, int> dailyMotionStreams = new Dictionary<string, int>
        {
            { "stream_h264_ld_url", 240 }, { "stream_h264_hq_url", 480 }, { "stream_h264_hd_url", 720 }, { "stream_h264_hd1080_url", 1080 }
        };

        /// <summary>
        /// Pages /video/{id}, the API /json/video/{id}?fields=…, thumbnails /thumbnail/video/{id} and
        /// streams /cdn/H264-{width}x{height}/video/{id}.mp4.
        /// </summary>
        public static bool AnswerDailyMotion(Exchange exchange)
        {
            Match path = Regex.Match(exchange.Path, @"^/(?<kind>video|json/video|thumbnail/video|cdn/H264-\d+x(?<height>\d+)/video)/(?<id>[a-z0-9]+)(?:_[\w-]*|\.mp4)?$");
            SiteVideo video = path.Success ? Catalogue.Find(Catalogue.DailyMotionVideos, path.Groups["id"].Value) : null;
            if (video == null)
            {
                return false;
            }

            switch (path.Groups["kind"].Value)
            {
                case "video":
                    return exchange.SendHtml(Page(video.Title + " - Video Dailymotion", string.Empty));
                case "json/video":
                    return exchange.Send(200, "application/json", "{" + string.Join(",", (exchange.Query["fields"] ?? "title").Split(',').Select(field => YoutubeSite.Json(field) + ":" + DailyMotionField(video, field))) + "}");
                case "thumbnail/video":
                    return exchange.SendFile(System.IO.Path.Combine(exchange.MediaFolder, "thumb.jpg"));
                default:
                    int height = int.Parse(path.Groups["height"].Value);
                    return video.Heights.Contains(height) && exchange.SendFile(System.IO.Path.Combine(exchange.MediaFolder, "full-" + height + ".mp4"));
            }
        }

        /// <summary>
        /// The page vimeo.com/{id}, whose script links the player configuration as the site does:
        /// slashes escaped, '&amp;' as an entity.
        /// </summary>
        public static bool AnswerVimeoPage(Exchange exchange)
        {
            SiteVideo video = Catalogue.Find(Catalogue.VimeoVideos, exchange.Path.TrimStart('/'));
            if (video == null)
            {
                return false;
            }

            string configUrl = string.Format("https://player.vimeo.com/video/{0}/config?autoplay=0&amp;byline=0", video.Id).Replace("/", "\\/");
            string script = string.Format("<script>var clip_page_config = {{\"clip\":{{\"id\":{0},\"title\":{1}}},\"player\":{{\"config_url\":\"{2}\"}}}};</script>", video.Id, YoutubeSite.Json(video.Title), configUrl);
            return exchange.SendHtml(Page(video.Title + " on Vimeo", script));
        }

        /// <summary>
        /// player.vimeo.com/video/{id}/config: the progressive streams, the thumbnails by width and
        /// the duration in whole seconds.
        /// </summary>
        public static bool AnswerVimeoConfig(Exchange exchange)
        {
            Match path = Regex.Match(exchange.Path, @"^/video/(?<id>\d+)/config$");
            SiteVideo video = path.Success ? Catalogue.Find(Catalogue.VimeoVideos, path.Groups["id"].Value) : null;
            if (video == null)
            {
                return false;
            }

            string progressive = string.Join(",", video.Heights.Select(height => string.Format("{{\"url\":\"{0}media/full-{1}.mp4?vimeo={2}\",\"quality\":\"{1}p\",\"mime\":\"video/mp4\",\"height\":{1}}}", exchange.BaseUrl, height, video.Id)));
            string thumbs = string.Join(",", new[] { 640, 960, 1280 }.Select(width => string.Format("\"{0}\":\"{1}media/thumb.jpg?vimeo={2}&width={0}\"", width, exchange.BaseUrl, video.Id)));
            return exchange.Send(200, "application/json", string.Format("{{\"request\":{{\"files\":{{\"progressive\":[{0}]}}}},\"video\":{{\"id\":{1},\"title\":{2},\"thumbs\":{{{3}}},\"duration\":{4}}}}}",
                progressive, video.Id, YoutubeSite.Json(video.Title), thumbs, (int)video.Seconds));
        }

        /// <summary>
        /// The pages facebook.com/video.php?v={id} and …/videos/{id}.
        /// </summary>
        public static bool AnswerFacebookPage(Exchange exchange)
        {
            Match videos = Regex.Match(exchange.Path, @"/videos/(?:[\w.-]+/)?(?<id>\d+)/?$");
            SiteVideo video = Catalogue.Find(Catalogue.FacebookVideos, exchange.Path == "/video.php" ? exchange.Query["v"] : videos.Groups["id"].Value);
            return video != null && exchange.SendHtml(Page(video.Title + " | Facebook", string.Empty));
        }

        /// <summary>
        /// graph.facebook.com/{id}?fields=…: the asked fields of the video; source is its one stream.
        /// </summary>
        public static bool AnswerGraph(Exchange exchange)
        {
            SiteVideo video = Catalogue.Find(Catalogue.FacebookVideos, exchange.Path.Trim('/'));
            if (video == null)
            {
                return exchange.Send(404, "application/json", "{\"error\":{\"message\":\"Unsupported get request.\",\"type\":\"GraphMethodException\",\"code\":100}}");
            }

            var values = new Dictionary<string, string>
            {
                { "id", YoutubeSite.Json(video.Id) },
                { "name", YoutubeSite.Json(video.Title) },
                { "length", video.Seconds.ToString(CultureInfo.InvariantCulture) },
                { "picture", YoutubeSite.Json(exchange.BaseUrl + "media/thumb.jpg?fb=" + video.Id) },
                { "source", YoutubeSite.Json(string.Format("{0}media/full-{1}.mp4?fb={2}", exchange.BaseUrl, video.Heights[0], video.Id)) }
            };
            IEnumerable<string> fields = (exchange.Query["fields"] ?? "id,name").Split(',').Where(values.ContainsKey);
            return exchange.Send(200, "application/json", "{" + string.Join(",", fields.Select(field => YoutubeSite.Json(field) + ":" + values[field])) + "}");
        }

        /// <summary>
        /// A field of the DailyMotion API: the title, a stream's address with slashes escaped as
        /// the API writes them, or null for a stream the video doesn't have.
        /// </summary>
        private static string DailyMotionField(SiteVideo video, string field)
        {
            if (field == "title")
            {
                return YoutubeSite.Json(video.Title);
            }

            int height;
            if (!dailyMotionStreams.TryGetValue(field, out height))
            {
                height = field == "stream_h264_url" ? video.Heights[0] : 0;
            }
            if (!video.Heights.Contains(height))
            {
                return "null";
            }

            return YoutubeSite.Json(string.Format("http://www.dailymotion.com/cdn/H264-{0}x{1}/video/{2}.mp4?auth={3}", height * 16 / 9 / 2 * 2, height, video.Id, video.Id.GetHashCode() & 0x7fffffff)).Replace("/", "\\/");
        }

        private static string Page(string title, string body)
        {
            return string.Format("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{0}</title></head><body>\n{1}\n</body></html>", WebUtility.HtmlEncode(title), body);
        }
    }
}
