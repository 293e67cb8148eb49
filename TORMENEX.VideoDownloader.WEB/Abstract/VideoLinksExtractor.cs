/*
 * Base for extractors that turn a watch page into downloadable links, with a shared helper for
 * choosing the link closest to a requested quality.
 */
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;

namespace TORMENEX.VideoDownloader.WEB.Abstract
{
    abstract class VideoLinksExtractor
    {
        public abstract IEnumerable<VideoLink> ResolveDownloadLinkByQuality(string watchId, string title, string cookies, string watchPage, VideoQuality? quality, CancellationToken cancellationToken);

        /// <summary>
        /// Compares each link's Resolution with the quality's numeric value, and ties go to the
        /// earlier link. For 360, 720 and 1080 with a target of 480, the differences are 120, 240
        /// and 600, so 360 is chosen. With no target the first link is taken, and an empty list
        /// throws.
        /// </summary>
        protected VideoLink GetNearestVideoLink(IList<VideoLink> videoLinks, VideoQuality? targetQuality)
        {
            VideoLink result = null;
            if (targetQuality.HasValue)
            {
                int minDifference = videoLinks.Min(vl => Math.Abs(vl.Resolution - (int)targetQuality.Value));
                result = videoLinks.Where(vl => Math.Abs(vl.Resolution - (int)targetQuality.Value) == minDifference).First();
            }
            else
            {
                result = videoLinks.First();
            }

            return result;
        }
    }
}
