/*
 * Queries the Facebook Graph API through FacebookClient for a video's thumbnail, source URL, name
 * and length. It stores that metadata in the public properties as a side effect and returns one
 * FacebookLink for the source URL with resolution 0.
 */
using Facebook;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.WEB.Abstract;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace TORMENEX.VideoDownloader.WEB.Model.LinksExtractor
{
    using System;
    using TORMENEX.VideoDownloader.WEB.Model.LinksExtractor.Facebook;
    using TORMENEX.Common.Json;
    using TORMENEX.VideoDownloader.WEB.Model.Core;

    internal class FacebookLinksExtractor : VideoLinksExtractor
    {
        /// <summary>
        /// Matches a dot plus 2 to 5 non-'?' characters directly before a '?', so ".../v.mp4?oh=1"
        /// yields ".mp4"; a URL without '?' gives an empty string.
        /// </summary>
        private readonly Regex extensionExtractorRegex = new Regex(@"[.][^?]{2,5}(?=[?])");
        /// <summary>
        /// Set by ResolveDownloadLinkByQuality, so these hold the most recent call's values and are
        /// null before the first call.
        /// </summary>
        public string Title { get; private set; }
        public string ThumbnailUrl { get; private set; }
        public TimeSpan? Duration { get; private set; }

        public override IEnumerable<VideoLink> ResolveDownloadLinkByQuality(string watchId, string title, string cookies, string watchPage, VideoQuality? quality, CancellationToken cancellationToken)
        {
            var result = new List<VideoLink>();

            var facebookClient = new FacebookClient();
            var resource = string.Format("{0}/?fields=picture,source,name,length", watchId);
            // data is dynamic, so the members read below are resolved at runtime from the JSON
            // keys requested in resource.
            var data = JsonSerializator.Deserialize(facebookClient.Get(resource).ToString());

            ThumbnailUrl = data.picture;

            var videoLink = (string)data.source;
            var extension = extensionExtractorRegex.Match(videoLink).Value;
            Title = data.name;
            // length is treated as seconds; scaling by 1000 and truncating to int keeps whole
            // milliseconds, e.g. 12.3456 becomes 12345 ms.
            Duration = TimeSpan.FromMilliseconds((int)(data.length * 1000));

            // No resolution is read from the response, so 0 is passed and the requested quality
            // does not change the link.
            var resultVideoLink = new FacebookLink(videoLink, 0, Title, extension);
            result.Add(resultVideoLink);

            return result.ToArray();
        }


    }
}
