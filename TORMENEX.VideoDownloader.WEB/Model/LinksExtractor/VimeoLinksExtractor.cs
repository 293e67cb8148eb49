/*
 * Resolves one downloadable link for a video from its watch page. The config_url value is cut out
 * of the page, unescaped, and downloaded as JSON with a web client that carries the caller's
 * cookies. The request.files.progressive entries become VimeoLink objects, and the base class
 * picks the one nearest to the requested quality. The thumbnail URL and duration are read from the
 * same JSON and stored in properties as a side effect of the call.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TORMENEX.Common;
using TORMENEX.Common.Json;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.WEB.Abstract;
using TORMENEX.VideoDownloader.WEB.Model.Core;
using TORMENEX.VideoDownloader.WEB.Model.Dictionaries;
using TORMENEX.VideoDownloader.WEB.Model.LinksExtractor.Vimeo;

#endregion

namespace TORMENEX.VideoDownloader.WEB.Model.LinksExtractor
{
    internal class VimeoLinksExtractor : VideoLinksExtractor
    {
        #region Вспомогательные поля

        /// <summary>
        /// The lookbehind and lookahead keep only the text inside the quotes after "config_url":";
        /// if the page has no such key, Match.Value is an empty string.
        /// </summary>
        private readonly Regex configUrlRegex = new Regex("(?<=\"config_url\":\")[^\"]+?(?=\")");

        #endregion

        #region Вспомогательные свойства

        /// <summary>
        /// Set only as a side effect of ResolveDownloadLinkByQuality and kept until the next call.
        /// </summary>
        public string ThumbnailUrl { get; private set; }

        /// <summary>
        /// Holds whole seconds from json.video.duration, replaced on each resolve call.
        /// </summary>
        public TimeSpan? Duration { get; private set; }

        #endregion

        #region Методы

        public override IEnumerable<VideoLink> ResolveDownloadLinkByQuality(string watchId, string title,
                                                                             string cookies, string watchPage,
                                                                             VideoQuality? quality,
                                                                             System.Threading.CancellationToken
                                                                                 cancellationToken)
        {
            // Ends up holding exactly one link, the nearest match.
            var resultLinks = new List<VideoLink>();
            using (IWebClient webClient = DownloaderSession.CreateWebClient(cookies))
            {
                var videoLinks = new List<VideoLink>();

                //Получаем ссылку на ресурс с информацией о видео
                string configUrl = configUrlRegex.Match(watchPage).Value;
                // Stripping backslashes turns JSON-escaped "\/" into "/" before HTML entities such
                // as &amp; are decoded.
                configUrl = configUrl.Replace("\\", "").HtmlDecode();

                //Получаем страницу с информацией о видео
                string configResponse = webClient.DownloadString(configUrl);

                //Получаем json
                dynamic json = JsonSerializator.Deserialize(configResponse);

                //Ссылки
                IEnumerable<dynamic> jsonVideos = json.request.files.progressive;
                var mimeTypes = new MediaMimeTypes();
                // The MIME dictionary is loaded on every call, before any lookups are made.
                mimeTypes.Load();
                videoLinks.AddRange(jsonVideos.Select(p =>
                                                          {
                                                              string videoQuality = p.quality;
                                                              string mime = p.mime;
                                                              MediaDictionaryLine mimeLine = mimeTypes.GetLine(mime);
                                                              // An unknown MIME type falls back to ".mp4"; for a
                                                              // known type, the dictionary line's Description
                                                              // serves as the file extension.
                                                              string extension = mimeLine == null
                                                                                     ? ".mp4"
                                                                                     : mimeLine.Description;
                                                              // A quality such as "720p" becomes 720 after the
                                                              // trailing 'p' is trimmed; a non-numeric quality
                                                              // makes int.Parse throw.
                                                              return new VimeoLink((string) p.url,
                                                                                   int.Parse(
                                                                                       videoQuality.TrimEnd(new[] { 'p' })),
                                                                                   title,
                                                                                   extension);
                                                          }));

                VideoLink videoLink = GetNearestVideoLink(videoLinks, quality);

                resultLinks.Add(videoLink);

                //Ссылка на картинку
                IEnumerable<dynamic> thumbnails = json.video.thumbs;
                // Takes the thumbs entry named "640"; First throws if no such entry exists.
                ThumbnailUrl =
                    thumbnails.Where(th => (string) th.Name == "640").Select(th => (string) th.Value).
                        First();

                //Длина видео
                string seconds = json.video.duration;
                // For example, "125" parses to 125 seconds, giving 00:02:05.
                Duration = TimeSpan.FromSeconds(int.Parse(seconds));
            }
            return resultLinks.ToArray();
        }

        #endregion
    }
}
