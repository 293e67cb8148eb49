/*
 * Describes a provider for a video site's search and browsing. It exposes language, country and
 * filter lists and callbacks for download progress and thumbnail updates. Its operations load
 * results into a Youtube object, build its URI, clear it, and open or preview a single watch. They
 * also fill hint lists and thumbnails, and turn free text into download sources and validated
 * URIs. Most long-running operations take a cancellation token, and SelfTest checks the provider
 * as a whole.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Threading;
using TORMENEX.Common;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.Model.Exceptions;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.WEB.Model.Dictionaries;
using TORMENEX.VideoDownloader.WEB.Model.Dictionaries.Filters;
using TORMENEX.VideoDownloader.WEB.Model.Core;

namespace TORMENEX.VideoDownloader.WEB.Abstract
{
    public interface IYoutubeProvider
    {
        YoutubeLanguages Languages { get; }
        YoutubeCountries Countries { get; }
        YoutubeFilters Filters { get; }
        Action<long, long> DownloadingProgress { get; set; }
        Action<VideoScreenShot[], CancellationToken> ThumbnailsGUIUpdater { get; set; }

        void Load(Youtube youtube, CancellationToken cancellationToken);
        Uri GenerateUri(Youtube youtube);
        void Clear(Youtube youtube);
        void Browse(YoutubeWatch watch);
        void Preview(YoutubeWatch watch);
        void LoadChannelsHintList(Youtube youtube, CancellationToken cancellationToken);
        void LoadWatchesHintList(Youtube youtube, CancellationToken cancellationToken);
        void LoadThumbnails(IEnumerable<YoutubeWatch> watches, CancellationToken cancellationToken);
        DownloadTaskSource DetectDownloadSourceTypeForText(Youtube youtube, string text);
        DownloadTaskUri[] GenerateUrisForTextAndValidateThem(Youtube youtube, string text, DownloadTaskSourceType textType, CancellationToken cancellationToken);
        void SelfTest();
    }
}
