/*
 * Holds one Youtube search model and a provider resolved from a Ninject kernel, and forwards
 * browse, preview, search, hint-list, thumbnail and clear calls to that provider. Each call passes
 * the module's own Youtube model where the provider needs one. At construction the provider's
 * language, country and filter lists are copied into the model's option collections. The progress
 * and thumbnail callbacks are not stored in this class; they are read from and written to the
 * provider. User text is classified into a source type, normalized for that type, and turned into
 * download URIs that the provider validates.
 */
namespace TORMENEX.VideoDownloader.BLL.Modules
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;

    using Ninject;
    using TORMENEX.Model.DomainModels.Common;
    using TORMENEX.VideoDownloader.Model.DomainModels;
    using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
    using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
    using TORMENEX.VideoDownloader.Model.Exceptions;
    using TORMENEX.VideoDownloader.WEB.Abstract;

    public class YoutubeModule
    {
        public Youtube Youtube { get; private set; }

        private IYoutubeProvider youtubeProvider { get; set; }

        /// <summary>
        /// The first argument is the downloaded length and the second is the total length; getting
        /// or setting the property goes straight to the provider's member.
        /// </summary>
        public Action<Int64/*Downloaded_Length*/, Int64/*Total_Length*/> DownloadingProgress
        {
            get { return this.youtubeProvider.DownloadingProgress; }
            set { this.youtubeProvider.DownloadingProgress = value; }
        }

        public Action<VideoScreenShot[]/*ScreenShots*/, CancellationToken/*CancellationToken*/> ThumbnailsGUIUpdater
        {
            get { return this.youtubeProvider.ThumbnailsGUIUpdater; }
            set { this.youtubeProvider.ThumbnailsGUIUpdater = value; }
        }

        /// <summary>
        /// The kernel must be able to resolve IYoutubeProvider. FillFilters runs last because it
        /// reads the provider's lists.
        /// </summary>
        public YoutubeModule(IKernel kernel)
        {
            this.Youtube = new Youtube();
            this.youtubeProvider = kernel.Get<IYoutubeProvider>();

            this.FillFilters();
        }

        public void Clear()
        {
            this.youtubeProvider.Clear(this.Youtube);
        }

        public void Browse(YoutubeWatch watch)
        {
            this.youtubeProvider.Browse(watch);
        }

        public void Preview(YoutubeWatch watch)
        {
            this.youtubeProvider.Preview(watch);
        }

        /// <summary>
        /// Search is the provider's Load applied to the module's Youtube model, so any state it
        /// reads or writes lives on that object.
        /// </summary>
        public void Search(CancellationToken cancellationToken)
        {
            this.youtubeProvider.Load(this.Youtube, cancellationToken);
        }

        public void GetHintListForChannels(CancellationToken cancellationToken)
        {
            this.youtubeProvider.LoadChannelsHintList(this.Youtube, cancellationToken);
        }

        public void GetHintListForWatches(CancellationToken cancellationToken)
        {
            this.youtubeProvider.LoadWatchesHintList(this.Youtube, cancellationToken);
        }

        public void LoadThumbnailsForWatches(IEnumerable<YoutubeWatch> watches, CancellationToken cancellationToken)
        {
            this.youtubeProvider.LoadThumbnails(watches, cancellationToken);
        }

        /// <summary>
        /// When the provider returns null, the original text is wrapped as an Unknown source.
        /// normalizedText is always the returned source's SourceText, so callers should use it
        /// rather than their input.
        /// </summary>
        public DownloadTaskSource DetectDownloadTaskSourceForText(string text, out string normalizedText)
        {
            DownloadTaskSource source = this.youtubeProvider.DetectDownloadSourceTypeForText(this.Youtube, text);
            if (source == null)
            {
                source = new DownloadTaskSource(text, DownloadTaskSourceType.Unknown);
            }

            normalizedText = source.SourceText;

            return source;
        }

        public string NormalizeTextLinesForDownloadSourceType(string[] textLines, DownloadTaskSourceType sourceType)
        {
            string normalizedText = string.Empty;

            Regex httpRegex = new Regex("(?i)http.+");

            switch (sourceType)
            {
                case DownloadTaskSourceType.BatchURLs:
                    // Every matching line is kept, joined with CRLF. With no matches the result is
                    // an empty string, not null.
                    normalizedText = string.Join("\r\n", textLines.Where(tl => httpRegex.IsMatch(tl)));
                    break;
                case DownloadTaskSourceType.URL:
                    // FirstOrDefault gives null when no line matches, so URL and Unknown can
                    // return null instead of the initial empty string.
                    normalizedText = textLines.Where(tl => httpRegex.IsMatch(tl)).FirstOrDefault();
                    break;
                case DownloadTaskSourceType.YTBSearchPhrase:
                    // The first line is taken unchecked. An empty array yields null, as it does
                    // for the two user-ID cases.
                    normalizedText = textLines.FirstOrDefault();
                    break;
                case DownloadTaskSourceType.Unknown:
                    normalizedText = textLines.Where(tl => httpRegex.IsMatch(tl)).FirstOrDefault();
                    break;
                case DownloadTaskSourceType.UserIDUploads:
                    normalizedText = textLines.FirstOrDefault();
                    break;
                case DownloadTaskSourceType.UserIDFavorites:
                    normalizedText = textLines.FirstOrDefault();
                    break;
            }

            // Source types without a case, such as QuickAdd, keep the initial empty string.
            return normalizedText;
        }
        
        /// <summary>
        /// Throws SourceValueIsNotCorrectException for null or empty text and also when the
        /// provider produces no URIs, so a non-empty array is always returned on success. The
        /// QuickAdd check comes before the provider call so that type never reaches it.
        /// </summary>
        public DownloadTaskUri[] GenerateUrisForTextAndValidateThem(string text, DownloadTaskSourceType textType, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new SourceValueIsNotCorrectException(text);
            }

            if (textType == DownloadTaskSourceType.QuickAdd)
            {
                throw new Exception("QuickAdd type is denied");
            }

            var uris = this.youtubeProvider.GenerateUrisForTextAndValidateThem(this.Youtube, text, textType, cancellationToken);
            if (uris.Length == 0)
            {
                throw new SourceValueIsNotCorrectException(text);
            }

            // ToArray returns a new array, so the caller does not hold the provider's array.
            return uris.ToArray();
        }

        private void FillFilters()
        {
            // Only Languages is checked for null. When it is set, Countries and Filters and their
            // lists must also be non-null, or the loops below throw.
            if (this.youtubeProvider.Languages == null)
            {
                return;
            }

            // Each collection is cleared before filling, so calling this again does not duplicate
            // entries. Index 0 is always an entry with empty code and description, and the loaded
            // items follow it in provider order.
            this.Youtube.Languages.Items.Clear();                
            this.Youtube.Languages.Items.Add(new YoutubeLanguage(string.Empty, string.Empty));
            foreach (var language in this.youtubeProvider.Languages.LoadedList)
            {
                this.Youtube.Languages.Items.Add(new YoutubeLanguage(language.Code, language.Description));
            }

            this.Youtube.Countries.Items.Clear();
            this.Youtube.Countries.Items.Add(new YoutubeCountry(string.Empty, string.Empty));
            foreach (var country in this.youtubeProvider.Countries.LoadedList)
            {
                this.Youtube.Countries.Items.Add(new YoutubeCountry(country.Code, country.Description));
            }

            this.Youtube.Durations.Items.Clear();
            this.Youtube.Durations.Items.Add(new YoutubeDuration(string.Empty, string.Empty));
            // Durations, Features, ResultTypes, SortBys and Uploads come from the provider's
            // Filters group, while Languages and Countries come straight from the provider.
            foreach (var duration in this.youtubeProvider.Filters.Durations.LoadedList)
            {
                this.Youtube.Durations.Items.Add(new YoutubeDuration(duration.Code, duration.Description));
            }

            this.Youtube.Features.Items.Clear();
            this.Youtube.Features.Items.Add(new YoutubeFeature(string.Empty, string.Empty));
            foreach (var feature in this.youtubeProvider.Filters.Features.LoadedList)
            {
                this.Youtube.Features.Items.Add(new YoutubeFeature(feature.Code, feature.Description));
            }

            this.Youtube.ResultTypes.Items.Clear();
            this.Youtube.ResultTypes.Items.Add(new YoutubeResultType(string.Empty, string.Empty));
            foreach (var resultType in this.youtubeProvider.Filters.Types.LoadedList)
            {
                this.Youtube.ResultTypes.Items.Add(new YoutubeResultType(resultType.Code, resultType.Description));
            }

            this.Youtube.SortBys.Items.Clear();
            this.Youtube.SortBys.Items.Add(new YoutubeSortBy(string.Empty, string.Empty));
            foreach (var sortBy in this.youtubeProvider.Filters.SortBy.LoadedList)
            {
                this.Youtube.SortBys.Items.Add(new YoutubeSortBy(sortBy.Code, sortBy.Description));
            }

            this.Youtube.Uploads.Items.Clear();
            this.Youtube.Uploads.Items.Add(new YoutubeUpload(string.Empty, string.Empty));
            foreach (var upload in this.youtubeProvider.Filters.UploadDate.LoadedList)
            {
                this.Youtube.Uploads.Items.Add(new YoutubeUpload(upload.Code, upload.Description));
            }
        }
    }
}
