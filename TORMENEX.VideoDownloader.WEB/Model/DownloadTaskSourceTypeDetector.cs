using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using TORMENEX.Common;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.Model.Exceptions;
using TORMENEX.VideoDownloader.WEB.Abstract;
using TORMENEX.VideoDownloader.WEB.Model.Core;

namespace TORMENEX.VideoDownloader.WEB.Model
{
    /// <summary>
    /// Sorts pasted text into a download source type, and turns text of a type into the addresses
    /// to download, each with the name to show for it.
    /// </summary>
    internal class DownloadTaskSourceTypeDetector
    {
        private const string youtubeUrl = "https://www.youtube.com/";

        private static readonly Regex playlistRegex = new Regex(@"^https?://(?:www\.)?youtube\.com/(?:playlist|view_play_list)\?(?:[^#]*&)?(?:list|p)=(?<id>[\w-]+)", RegexOptions.IgnoreCase);
        private static readonly Regex userRegex = new Regex(@"^https?://(?:www\.)?youtube\.com/(?<kind>user|channel)/(?<name>[\w-]+)(?:/(?<tab>\w+))?", RegexOptions.IgnoreCase);
        private static readonly Regex youtubeHostRegex = new Regex(@"^https?://(?:[\w-]+\.)*(?:youtube\.com|youtu\.be)(?:[/:?#]|$)", RegexOptions.IgnoreCase);

        private readonly YoutubePageParser pageParser = new YoutubePageParser();

        /// <summary>
        /// Several links are a batch; one link is a video of a known site, a playlist, a user's
        /// uploads or favourites, or else a direct file; a local file is a list of links; other
        /// text is a search phrase. The normalised lines go to urls; null means the text fits no
        /// type. Sorting reads the text only, so cookies and downloader are not used here.
        /// </summary>
        public DownloadTaskSourceType? Detect(string text, string cookies, Downloader downloader, List<string> urls)
        {
            string[] lines = GetLines(text);
            if (lines.Length == 0)
            {
                return null;
            }

            Uri[] links = lines.Select(GetWebUri).Where(uri => uri != null).ToArray();
            if (links.Length == 0)
            {
                urls.Add(lines[0]);
                return lines.Length == 1 && File.Exists(lines[0]) ? DownloadTaskSourceType.File : DownloadTaskSourceType.YTBSearchPhrase;
            }

            urls.AddRange(links.Select(Normalize));
            if (links.Length > 1)
            {
                return DownloadTaskSourceType.BatchURLs;
            }

            string link = links[0].AbsoluteUri;
            if (VideoProvider.DetectVideoProvider(link) != null)
            {
                return DownloadTaskSourceType.URL;
            }
            if (playlistRegex.IsMatch(link))
            {
                return DownloadTaskSourceType.PlaylistID;
            }
            Match user = userRegex.Match(link);
            if (user.Success)
            {
                return user.Groups["tab"].Value.Equals("favorites", StringComparison.OrdinalIgnoreCase) ? DownloadTaskSourceType.UserIDFavorites : DownloadTaskSourceType.UserIDUploads;
            }

            // Any other page of the site is no file to download.
            return youtubeHostRegex.IsMatch(link) ? (DownloadTaskSourceType?)null : DownloadTaskSourceType.DirectFileURL;
        }

        /// <summary>
        /// A video link is checked by fetching its page, whose title names it; a direct file is
        /// named after the end of its address; a playlist, a user and a search phrase give the
        /// videos of their page. Throws SourceValueIsNotCorrectException for text that does not
        /// fit the type and UriIsNotAccessibleException for a page that can't be fetched.
        /// </summary>
        public DownloadTaskUri[] GenerateUris(DownloadTaskSourceType type, string text, string cookies, CancellationToken cancellationToken)
        {
            using (var downloader = new Downloader())
            {
                switch (type)
                {
                    case DownloadTaskSourceType.URL:
                    case DownloadTaskSourceType.DirectFileURL:
                    case DownloadTaskSourceType.BatchURLs:
                        return GetLines(text).Select(line => CheckLink(downloader, line, cookies, cancellationToken)).ToArray();
                    case DownloadTaskSourceType.File:
                        return GetLines(File.ReadAllText(text.Trim())).Where(line => GetWebUri(line) != null)
                            .Select(line => CheckLink(downloader, line, cookies, cancellationToken)).ToArray();
                    case DownloadTaskSourceType.PlaylistID:
                    case DownloadTaskSourceType.UserIDFavorites:
                        return GetListedWatches(downloader, RequireMatch(text), YoutubePageType.Channel, cookies, cancellationToken);
                    case DownloadTaskSourceType.UserIDUploads:
                        Match user = userRegex.Match(RequireMatch(text));
                        return GetListedWatches(downloader, string.Format("{0}{1}/{2}/videos", youtubeUrl, user.Groups["kind"].Value, user.Groups["name"].Value), YoutubePageType.Channel, cookies, cancellationToken);
                    case DownloadTaskSourceType.YTBSearchPhrase:
                        return GetListedWatches(downloader, youtubeUrl + "results?q=" + Uri.EscapeDataString(text.Trim()), YoutubePageType.Search, cookies, cancellationToken);
                    default:
                        throw new SourceValueIsNotCorrectException(text);
                }
            }
        }

        private DownloadTaskUri CheckLink(Downloader downloader, string line, string cookies, CancellationToken cancellationToken)
        {
            Uri uri = GetWebUri(line);
            if (uri == null)
            {
                throw new SourceValueIsNotCorrectException(line);
            }

            VideoProvider provider = VideoProvider.DetectVideoProvider(uri.AbsoluteUri);
            if (provider == null)
            {
                return new DownloadTaskUri { Uri = uri, FileName = Utils.NormalizeFileName(uri.AbsoluteUri.Substring(uri.AbsoluteUri.LastIndexOf('/') + 1), string.Empty) };
            }

            return new DownloadTaskUri { Uri = uri, FileName = provider.GetTitleFromWatchPage(DownloadPage(downloader, uri, cookies, cancellationToken)) };
        }

        private DownloadTaskUri[] GetListedWatches(Downloader downloader, string url, YoutubePageType pageType, string cookies, CancellationToken cancellationToken)
        {
            int pagesCount;
            YoutubeWatch[] watches = pageParser.Parse(pageType, DownloadPage(downloader, new Uri(url), cookies, cancellationToken), out pagesCount);
            return watches.Select(w => new DownloadTaskUri { Uri = new Uri(w.Url), FileName = w.Description }).ToArray();
        }

        private static string DownloadPage(Downloader downloader, Uri uri, string cookies, CancellationToken cancellationToken)
        {
            DownloadedResult result = downloader.DownloadAsString(cookies, uri, cancellationToken);
            if (result == null || !string.IsNullOrEmpty(result.Error) || string.IsNullOrEmpty(result.Result))
            {
                throw new UriIsNotAccessibleException(uri.AbsoluteUri);
            }
            return result.Result;
        }

        private static string RequireMatch(string text)
        {
            string link = text.Trim();
            if (!playlistRegex.IsMatch(link) && !userRegex.IsMatch(link))
            {
                throw new SourceValueIsNotCorrectException(text);
            }
            return link;
        }

        /// <summary>
        /// A video link of the site becomes its plain watch link; other links stay as they are.
        /// </summary>
        private static string Normalize(Uri uri)
        {
            Match watch = YoutubePageParser.WatchIdRegex.Match(uri.AbsoluteUri);
            return watch.Success ? new YoutubeWatch(watch.Groups["id"].Value, null).Url : uri.AbsoluteUri;
        }

        private static Uri GetWebUri(string line)
        {
            Uri uri;
            return Uri.TryCreate(line.Trim(), UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) ? uri : null;
        }

        private static string[] GetLines(string text)
        {
            return (text ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Trim()).Where(line => line.Length > 0).ToArray();
        }
    }
}
