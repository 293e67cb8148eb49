/*
 * Turns the selections held by a Youtube model (search text, channel, filters, sort, page, country
 * and language) into site URLs, downloads those pages and parses them back into the model's watch,
 * page and hint lists. Each URI generation first rewrites one shared PREF cookie string from the
 * country and language, and later downloads send that string. Main results, watch hints and
 * channel hints each have their own downloader and their own lock, so one kind of load waits only
 * for the same kind. Free text typed by the user is also classified by the source type detector,
 * which then generates the download URIs for it. Watches and previews are opened in the system
 * shell.
 */
using TORMENEX.Common;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.WEB.Abstract;
using TORMENEX.VideoDownloader.WEB.Model;
using TORMENEX.VideoDownloader.WEB.Model.Core;
using TORMENEX.VideoDownloader.WEB.Model.Dictionaries;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace TORMENEX.VideoDownloader.WEB
{
    /// <summary>
    /// Builds search, channel and hint requests for the video site, downloads and parses the
    /// results, and sends country and language through a PREF cookie.
    /// </summary>
    public sealed class YoutubeProvider : IYoutubeProvider, IDisposable
    {
        #region Constants
        private const string youtubeHost = "youtube.com";
        /// <summary>
        /// The root ends with a slash, so the search path or a channel code is appended to it
        /// directly.
        /// </summary>
        private const string youtubeUrl = "https://" + youtubeHost + "/";
        private const string youtubePreviewUrlTemplate = "https://" + youtubeHost + "/embed/{0}?autoplay=1&rel=0";

        /// <summary>
        /// Only the first piece starts the query with "results?q="; the others begin with "&amp;",
        /// so they make sense only after the q parameter, which is why GetSearchUri drops them when
        /// there is no search text.
        /// </summary>
        private const string youtubeSearchQueryPath = "results?q=";
        private const string youtubeFilterQueryPath = "&filters=";
        private const string youtubeSortQueryPath = "&search_sort=";
        private const string youtubePageQueryPath = "&page=";

        private const string youtubeCategoryQueryVideosPath = "/videos";
        private const string youtubeCategoryQuerySearchPath = "/search?query=";
        /// <summary>
        /// Placeholders are {0} language, {1} country and {2} the escaped search text;
        /// GenerateUriForWatchesHints fills them.
        /// </summary>
        private const string watchesHintsUrlTemplate = "http://clients1.google.com/complete/search?client=youtube&hl={0}&gl={1}&oe=UTF-8&gs_ri=youtube&q={2}";
        #endregion

        #region Fields
        /// <summary>
        /// The PREF cookie string sent with every site download; it is assigned only in
        /// SetCountryAndLanguageCookie, so it stays null until the first URI is generated.
        /// </summary>
        private string cookies;

        /// <summary>
        /// The URI of the last main results request; Load also copies it into youtube.Uri.
        /// </summary>
        private Uri watchesUri;

        private YoutubeLanguages languages = new YoutubeLanguages();
        /// <summary>
        /// The getters hand out the same instances that the constructor loads.
        /// </summary>
        public YoutubeLanguages Languages
        {
            get { return this.languages; }
        }

        private YoutubeCountries countries = new YoutubeCountries();
        public YoutubeCountries Countries
        {
            get { return this.countries; }
        }


        private Model.Dictionaries.Filters.YoutubeFilters filters = new Model.Dictionaries.Filters.YoutubeFilters();
        public Model.Dictionaries.Filters.YoutubeFilters Filters
        {
            get { return this.filters; }
        }

        /// <summary>
        /// Receives received and total bytes of the main results download, forwarded by
        /// ProgressOfDownloading; it may be left unset.
        /// </summary>
        public Action<long, long> DownloadingProgress { get; set; }
        /// <summary>
        /// Passed to ImagesDownloader in LoadThumbnails, which reports the fetched screenshots
        /// through it.
        /// </summary>
        public Action<VideoScreenShot[], CancellationToken> ThumbnailsGUIUpdater { get; set; }

        /// <summary>
        /// One downloader per kind of request, each used only under its matching lock below.
        /// </summary>
        private Downloader watchesDownloader = new Downloader();
        private Downloader watchesHintsDownloader = new Downloader();
        private Downloader channelsHintsDownloader = new Downloader();

        /// <summary>
        /// The parser and the detector are shared by all the load and detection methods.
        /// </summary>
        private YoutubePageParser pageParser = new YoutubePageParser();
        private DownloadTaskSourceTypeDetector sourceTypeDetector = new DownloadTaskSourceTypeDetector();
        #endregion

        #region Lockers
        /// <summary>
        /// Load holds loadLocker, LoadWatchesHintList holds loadWatchesHintsLocker and
        /// LoadChannelsHintList holds loadChannelsHintsLocker.
        /// </summary>
        private object loadLocker = new object();
        private object loadWatchesHintsLocker = new object();
        private object loadChannelsHintsLocker = new object();
        #endregion

        #region Public functions
        public YoutubeProvider()
        {
            // Only the main results downloader reports progress; the hint downloaders stay silent.
            this.watchesDownloader.ProgressOfDownloading = new Action<long, long>(ProgressOfDownloading);

            // The language, country and filter lists are loaded in the constructor, so they are
            // ready before the first query.
            this.languages.Load();
            this.countries.Load();
            this.filters.Load();
        }

        /// <summary>
        /// Only the three downloaders are disposed.
        /// </summary>
        public void Dispose()
        {
            watchesDownloader.Dispose();
            watchesHintsDownloader.Dispose();
            channelsHintsDownloader.Dispose();
        }

        private void ProgressOfDownloading(long receivedBytes, long bytesToReceive)
        {
            // The null check lets the downloader report progress even when nobody has subscribed.
            if (null != this.DownloadingProgress)
            {
                this.DownloadingProgress(receivedBytes, bytesToReceive);
            }
        }

        /// <summary>
        /// Requests are serialised, because watchesUri and the shared cookie field are overwritten
        /// on every call.
        /// </summary>
        public void Load(VideoDownloader.Model.DomainModels.Youtube youtube, CancellationToken cancellationToken)
        {
            lock (loadLocker)
            {
                // Overwritten by GenerateUri, which also tells ParseDownloadedPage how to read the
                // page.
                YoutubePageType pageType = YoutubePageType.None;

                this.watchesUri = GenerateUri(youtube, cancellationToken, out pageType);
                // A null URI means generation failed and was logged; the current results are then
                // left unchanged.
                if (null == this.watchesUri)
                {
                    return;
                }

                youtube.Uri = this.watchesUri;

                Log.Debug(string.Format("YoutubeProvider. Load. Uri = {0}", this.watchesUri));

                DownloadedResult downloadedResult = this.watchesDownloader.DownloadAsString(cookies, this.watchesUri, cancellationToken);
                // A null download result becomes an empty string, so the parser always gets a
                // string.
                string watchesString = null == downloadedResult ? string.Empty : downloadedResult.Result;

                // Pages and watches are replaced together from the same downloaded page.
                ParseDownloadedPage(youtube, pageType, watchesString);
            }
        }

        /// <summary>
        /// Builds the same URI as Load without cancellation and without keeping the page type; it
        /// still rewrites the shared cookie string as a side effect.
        /// </summary>
        public Uri GenerateUri(VideoDownloader.Model.DomainModels.Youtube youtube)
        {
            YoutubePageType pageType = YoutubePageType.None;
            return GenerateUri(youtube, CancellationToken.None, out pageType);
        }

        public void Clear(VideoDownloader.Model.DomainModels.Youtube youtube)
        {
            // Only the watches are removed; the page list keeps its items.
            youtube.Watches.Items.Clear();
        }

        public void Browse(YoutubeWatch watch)
        {
            try
            {
                Uri watchUri;
                // Only absolute http or https URLs are handed to the shell; anything else does
                // nothing.
                if (Uri.TryCreate(watch.Url, UriKind.Absolute, out watchUri)
                    && (watchUri.Scheme == Uri.UriSchemeHttp || watchUri.Scheme == Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(watchUri.AbsoluteUri);
                }
            }
            catch
            {

            }
        }

        public void Preview(YoutubeWatch watch)
        {
            try
            {
                // The embed URL is built from the watch ID with autoplay on; a failure to start
                // the process is ignored.
                System.Diagnostics.Process.Start(string.Format(youtubePreviewUrlTemplate, watch.ID));
            }
            catch
            {

            }
        }


        public void LoadChannelsHintList(VideoDownloader.Model.DomainModels.Youtube youtube, CancellationToken cancellationToken)
        {
            lock (loadChannelsHintsLocker)
            {
                // The channel hint list is cleared even when no URI is built, so an empty channel
                // text leaves no stale hints.
                Uri channelsHintsUri = GenerateUriForChannelsHints(youtube, this.channelsHintsDownloader);

                youtube.ChannelsHintList.Items.Clear();
                if (null != channelsHintsUri)
                {
                    // The cookie string sent here is the one this same call just rewrote inside
                    // GenerateUriForChannelsHints.
                    DownloadedResult downloadedResult = this.channelsHintsDownloader.DownloadAsString(cookies, channelsHintsUri, cancellationToken);
                    string channelsHintsString = null == downloadedResult ? string.Empty : downloadedResult.Result;

                    youtube.ChannelsHintList.Items.AddRange(pageParser.ParseChannelsHints(channelsHintsString));
                }
            }
        }

        public void LoadWatchesHintList(VideoDownloader.Model.DomainModels.Youtube youtube, CancellationToken cancellationToken)
        {
            lock (loadWatchesHintsLocker)
            {
                // The search text is escaped; if construction fails the URI is
                // null, and that null is passed straight to the download.
                // The download then gives no hints.
                Uri watchesHintsUri = GenerateUriForWatchesHints(youtube);

                // The old hints stay in the list until the download finishes, and are replaced
                // only afterwards.
                DownloadedResult downloadedResult = this.watchesHintsDownloader.DownloadAsString(cookies, watchesHintsUri, cancellationToken);
                string watchesHintsString = null == downloadedResult ? string.Empty : downloadedResult.Result;

                youtube.WatchesHintList.Items.Clear();
                youtube.WatchesHintList.Items.AddRange(pageParser.ParseWatchesHints(watchesHintsString));
            }
        }

        public void LoadThumbnails(IEnumerable<YoutubeWatch> watches, CancellationToken cancellationToken)
        {
            // The screenshots are taken lazily from each watch as ImagesDownloader enumerates
            // them.
            ImagesDownloader downloader = new ImagesDownloader(watches.Select(w => w.ScreenShot), cancellationToken);
            downloader.Download(ThumbnailsGUIUpdater);
        }

        public DownloadTaskSource DetectDownloadSourceTypeForText(VideoDownloader.Model.DomainModels.Youtube youtube, string text)
        {
            List<string> urls = new List<string>();

            DownloadTaskSource result = null;
            // Detection writes the URLs it finds into urls; they are joined one per line to form
            // the normalised source text.
            DownloadTaskSourceType? sourceType = sourceTypeDetector.Detect(text,GetCookies(youtube, DownloadTaskSourceType.Unknown), null, urls);
            if (sourceType != null)
            {
                // For example two detected URLs become "a\r\nb", one per line.
                string normalizedText = String.Join("\r\n", urls);
                result = new DownloadTaskSource(normalizedText, sourceType.Value);
                if (result.SourceType == DownloadTaskSourceType.URL)
                {
                    // The quality selector flag is set only for the URL type and only when a
                    // provider matches the text; otherwise it keeps its default.
                    VideoProvider provider = VideoProvider.DetectVideoProvider(normalizedText);
                    if (provider != null)
                        result.DoesSupportQualitySelector = provider.SupportQualitySelector;
                }
            }

            return result;
        }

        public DownloadTaskUri[] GenerateUrisForTextAndValidateThem(VideoDownloader.Model.DomainModels.Youtube youtube, string text, DownloadTaskSourceType textType, CancellationToken cancellationToken)
        {
            // Unknown is rejected, because URIs can only be generated once the concrete type has
            // been detected.
            if (textType == DownloadTaskSourceType.Unknown)
                throw new Exception("Use DetectDownloadSourceTypeForText for detect the real textType");

            // The cookies depend on the type, so direct file URLs and files are generated without
            // the PREF cookie.
            return sourceTypeDetector.GenerateUris(textType, text
                                    , GetCookies(youtube, textType)
                                    , cancellationToken);
        }


        public void SelfTest()
        {
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Reads the model's active selections and builds the main results URI; any exception is
        /// logged and null is returned, which Load treats as nothing to load.
        /// </summary>
        private Uri GenerateUri(VideoDownloader.Model.DomainModels.Youtube youtube, CancellationToken cancellationToken, out YoutubePageType pageType)
        {
            Uri uri = null;

            pageType = YoutubePageType.None;

            // The active watch hint carries the search box text.
            string textForSearch = youtube.ActiveWatchHint.Text;

            string languageCode = youtube.GetLanguageCode();
            string countryCode = youtube.GetCountryCode();

            string channelCode = youtube.ActiveChannel.SelectedItemID;
            string filterDuration = youtube.ActiveDuration.SelectedItemID;
            string filterFeatures = youtube.ActiveFeature.SelectedItemID;
            string filterSortBy = youtube.ActiveSortBy.SelectedItemID;
            string filterType = youtube.ActiveResultType.SelectedItemID;
            string filterUploadDate = youtube.ActiveUpload.SelectedItemID;
            string page = youtube.ActivePage.SelectedItemID;

            try
            {
                // The main results downloader is passed along with the selections.
                uri = GenerateUri(cancellationToken, this.watchesDownloader
                            , textForSearch, channelCode, countryCode, languageCode
                            , filterDuration, filterFeatures, filterType, filterUploadDate
                            , filterSortBy, page
                            , out pageType);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            return uri;
        }

        private Uri GenerateUriForWatchesHints(VideoDownloader.Model.DomainModels.Youtube youtube)
        {
            Uri uri = null;

            string text = youtube.ActiveWatchHint.Text;

            string languageCode = youtube.GetLanguageCode();
            string countryCode = youtube.GetCountryCode();

            try
            {
                // Example: language "en", country "US" and text "cat videos" give
                // "...hl=en&gl=US&oe=UTF-8&gs_ri=youtube&q=cat%20videos"; null text becomes an
                // empty query.
                uri = new Uri(string.Format(watchesHintsUrlTemplate, languageCode, countryCode, Uri.EscapeDataString(text ?? string.Empty)));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            return uri;
        }

        private Uri GenerateUriForChannelsHints(VideoDownloader.Model.DomainModels.Youtube youtube, Downloader downloader)
        {
            Uri uri = null;
            YoutubePageType pageType;

            string text = youtube.ActiveChannel.Text;
            // With no channel text no URI is built and the cookie string is left as it was.
            if (string.IsNullOrEmpty(text))
            {
                return uri;
            }
            // The ",channel" suffix goes into the search text, so the query is a plain search that
            // carries that marker.
            text += ",channel";

            string languageCode = youtube.GetLanguageCode();
            string countryCode = youtube.GetCountryCode();

            try
            {
                uri = GenerateUri(CancellationToken.None, downloader, text, string.Empty, countryCode, languageCode
                            , null, null, null, null, null, null
                            , out pageType);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            return uri;
        }

        private void ParseDownloadedPage(VideoDownloader.Model.DomainModels.Youtube youtube, YoutubePageType pageType, string downloadedPage)
        {
            int pagesCount = 0;

            // pagesCount is used as the number of pages, which are numbered from 1 up to and
            // including that value.
            YoutubeWatch[] watches = pageParser.Parse(pageType, downloadedPage, out pagesCount);

            youtube.Pages.Items.Clear();
            // pagesCount 3 gives pages "1", "2" and "3", each with the same ID and text; zero or a
            // negative count gives none.
            for (int i = 1; i <= pagesCount; i++)
            {
                youtube.Pages.Items.Add(new YoutubePage(i.ToString(), i.ToString()));
            }

            youtube.Watches.Items.Clear();
            youtube.Watches.Items.AddRange(watches);
        }

        private Uri GenerateUri(CancellationToken cancellationToken, Downloader downloader
                            , string textForSearch, string channelCode, string countryCode, string languageCode
                            , string filterDuration, string filterFeatures, string filterType, string filterUploadDate
                            , string filterSortBy, string page
                            , out YoutubePageType pageType)
        {
            Uri uri = null;
            pageType = YoutubePageType.None;

            // Every URI generation also rewrites the shared cookie string, so the next download
            // carries the chosen country and language.
            SetCountryAndLanguageCookie(countryCode, languageCode);

            // A selected channel overrides the search and the filters: the URL becomes the
            // channel's search, or its video list when the text is empty.
            if (!string.IsNullOrEmpty(channelCode))
            {
                pageType = YoutubePageType.Channel;



                if (!string.IsNullOrEmpty(textForSearch))
                {


                    uri = new Uri(string.Format("{0}{1}{2}{3}", youtubeUrl, channelCode, youtubeCategoryQuerySearchPath, Uri.EscapeDataString(textForSearch)));
                }
                else
                {
                    uri = new Uri(string.Format("{0}{1}{2}", youtubeUrl, channelCode, youtubeCategoryQueryVideosPath));
                }
            }
            else
            {
                string mixedFilter = null;
                if (!string.IsNullOrEmpty(textForSearch))
                {
                    pageType = YoutubePageType.Search;
                    // The filter string is built only for a search; a landing page has none.
                    mixedFilter = GetMixedFilter(cancellationToken, textForSearch, countryCode, languageCode, filterDuration, filterFeatures, filterType, filterUploadDate);
                }
                else
                {
                    pageType = YoutubePageType.Landing;
                }

                uri = GetSearchUri(textForSearch, mixedFilter, filterSortBy, page);
            }

            return uri;
        }

        private string GetMixedFilter(CancellationToken cancellationToken, string textForSearch, string countryCode, string languageCode
                                    , string filterDuration, string filterFeatures, string filterType, string filterUploadDate)
        {
            StringBuilder sb = new StringBuilder();
            // Only non-empty filters are joined, in the fixed order duration, features, type,
            // upload date; for example "long" and "hd" become "long,hd".
            foreach (string filter in new string[] { filterDuration, filterFeatures, filterType, filterUploadDate }.Where(f => !string.IsNullOrEmpty(f)))
            {
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(filter);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Filter, sort and page are added only along with the search text; with no text the result
        /// is the bare site root, the landing page.
        /// </summary>
        private Uri GetSearchUri(string textForSearch, string filter, string sort, string page)
        {
            return new Uri(string.Format("{0}{1}{2}{3}{4}{5}", youtubeUrl
                                        , string.IsNullOrEmpty(textForSearch) ? "" : youtubeSearchQueryPath
                                        , string.IsNullOrEmpty(textForSearch) ? "" : Uri.EscapeDataString(textForSearch)
                                        , string.IsNullOrEmpty(filter) || string.IsNullOrEmpty(textForSearch) ? "" : youtubeFilterQueryPath + filter
                                        , string.IsNullOrEmpty(sort) || string.IsNullOrEmpty(textForSearch) ? "" : youtubeSortQueryPath + sort
                                        , string.IsNullOrEmpty(textForSearch) || string.IsNullOrEmpty(page) ? "" : youtubePageQueryPath + page));
        }


        private void SetCountryAndLanguageCookie(string countryCode, string languageCode)
        {
            // Every generated URI passes through here, so the cookie string always matches the
            // country and language of the last generated URI.
            cookies = GetCookies(countryCode, languageCode);
        }

        private string GetCookies(VideoDownloader.Model.DomainModels.Youtube youtube, DownloadTaskSourceType textType)
        {
            // Direct downloads and files go to other hosts, so the site preference cookie is left
            // off them.
            if (textType == DownloadTaskSourceType.DirectFileURL || textType == DownloadTaskSourceType.File)
                return String.Empty;
            // All other types, Unknown and URL among them, get the PREF cookie from the model's
            // current country and language.
            return GetCookies(youtube.GetCountryCode(), youtube.GetLanguageCode());
        }

        private string GetCookies(string countryCode, string languageCode)
        {
            // Example: country "US" and language "en" give "PREF=gl=US&hl=en&cvdm=list".
            return string.Format("PREF=gl={0}&hl={1}&cvdm=list", countryCode, languageCode);
        }
        #endregion
    }
}
