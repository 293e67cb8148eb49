/*
 * Enumerates the kinds of page told apart: landing, search and channel pages, plus None. None is
 * the enum's zero value, so a field of this type that is never assigned reads as None.
 */
using TORMENEX.VideoDownloader.WEB.Model.Dictionaries.Filters;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.Exceptions;
using TORMENEX.VideoDownloader.WEB.Model.Core;
using TORMENEX.Common;
using TORMENEX.VideoDownloader.WEB.Abstract;
using TORMENEX.VideoDownloader.WEB.Model.LinksExtractor;
using TORMENEX.VideoDownloader.WEB.Model.LinksExtractor.Youtube;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.VideoDownloader.WEB.Model
{
    enum YoutubePageType { None, Landing, Search, Channel };
}
