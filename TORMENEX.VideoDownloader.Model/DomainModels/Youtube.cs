/*
 * Holds the state of a YouTube search screen. That state includes the choice lists for each search
 * criterion, hint lists for channels and watch searches, the result videos and the result pages.
 * Each criterion also has one active filter that records typed text and a selected item ID. The
 * constructor creates every collection and filter, so none of them starts out null.
 * GetLanguageCode and GetCountryCode turn the active language and country filters into codes, and
 * fall back to the current thread's UI culture. DataAccessLocker is a public object for callers to
 * lock on, and nothing in this class locks it.
 */
using System;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using System.Threading;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;


namespace TORMENEX.VideoDownloader.Model.DomainModels
{
    public class Youtube : BaseDomainModel
    {
        public Uri Uri { get; set; }

        public BaseDomainModelCollection<YoutubeCountry> Countries { get; private set; }
        public BaseDomainModelCollection<YoutubeLanguage> Languages { get; private set; }
        public BaseDomainModelCollection<YoutubeUpload> Uploads { get; private set; }
        public BaseDomainModelCollection<YoutubeResultType> ResultTypes { get; private set; }
        public BaseDomainModelCollection<YoutubeDuration> Durations { get; private set; }
        public BaseDomainModelCollection<YoutubeFeature> Features { get; private set; }
        public BaseDomainModelCollection<YoutubeSortBy> SortBys { get; private set; }

        public BaseDomainModelCollection<YoutubeChannel> ChannelsHintList { get; private set; }
        public BaseDomainModelCollection<YoutubeWatchHint> WatchesHintList { get; private set; }

        public BaseDomainModelCollection<YoutubeWatch> Watches { get; private set; }

        public BaseDomainModelCollection<YoutubePage> Pages { get; private set; }

        /// <summary>
        /// Each Active filter is the current state of one criterion, and its SelectedItemID starts
        /// as whatever ObjectID.Create returns for null.
        /// </summary>
        public YoutubeSearchFilter ActiveCountry { get; private set; }
        public YoutubeSearchFilter ActiveLanguage { get; private set; }
        public YoutubeSearchFilter ActiveUpload { get; private set; }
        public YoutubeSearchFilter ActiveResultType { get; private set; }
        public YoutubeSearchFilter ActiveDuration { get; private set; }
        public YoutubeSearchFilter ActiveFeature { get; private set; }
        public YoutubeSearchFilter ActiveSortBy { get; private set; }
        public YoutubeSearchFilter ActiveChannel { get; private set; }
        public YoutubeSearchFilter ActiveWatchHint { get; private set; }
        public YoutubeSearchFilter ActiveWatch { get; private set; }
        public YoutubeSearchFilter ActivePage { get; private set; }



        /// <summary>
        /// True only when the channel filter's SelectedItemID is null or empty and the watch hint
        /// filter has text. For example, text "cats" with no channel ID gives true, while any
        /// channel ID gives false.
        /// </summary>
        public Boolean DoesSupportPagingForTheSelectedFilters
        {
            get
            {
                return String.IsNullOrEmpty(this.ActiveChannel.SelectedItemID) && (String.IsNullOrEmpty(ActiveWatchHint.Text) == false);
            }
        }

        /// <summary>
        /// Public lock object, so any protection it gives depends on every caller taking it around
        /// shared access.
        /// </summary>
        public Object DataAccessLocker = new Object();

        public Youtube()
            : base()
        {
            this.Countries = new BaseDomainModelCollection<YoutubeCountry>();
            this.Languages = new BaseDomainModelCollection<YoutubeLanguage>();
            this.Uploads = new BaseDomainModelCollection<YoutubeUpload>();
            this.ResultTypes = new BaseDomainModelCollection<YoutubeResultType>();
            this.Durations = new BaseDomainModelCollection<YoutubeDuration>();
            this.Features = new BaseDomainModelCollection<YoutubeFeature>();
            this.SortBys = new BaseDomainModelCollection<YoutubeSortBy>();

            this.ChannelsHintList = new BaseDomainModelCollection<YoutubeChannel>();
            this.WatchesHintList = new BaseDomainModelCollection<YoutubeWatchHint>();

            this.Watches = new BaseDomainModelCollection<YoutubeWatch>();

            this.Pages = new BaseDomainModelCollection<YoutubePage>();

            this.ActiveCountry = new YoutubeSearchFilter();
            this.ActiveLanguage = new YoutubeSearchFilter();
            this.ActiveUpload = new YoutubeSearchFilter();
            this.ActiveResultType = new YoutubeSearchFilter();
            this.ActiveDuration = new YoutubeSearchFilter();
            this.ActiveFeature = new YoutubeSearchFilter();
            this.ActiveSortBy = new YoutubeSearchFilter();
            this.ActiveChannel = new YoutubeSearchFilter();
            this.ActiveWatchHint = new YoutubeSearchFilter();
            this.ActiveWatch = new YoutubeSearchFilter();
            this.ActivePage = new YoutubeSearchFilter();

        }


        /// <summary>
        /// Returns the selected language ID, or, when none is selected, the first part of the UI
        /// culture name, for example "en" from "en-US".
        /// </summary>
        public String GetLanguageCode()
        {
            String result = ActiveLanguage.SelectedItemID;
            // Split always returns at least one element, so culture[0] exists, and the invariant
            // culture's empty name gives an empty code.
            String[] culture = Thread.CurrentThread.CurrentUICulture.Name.Split(new Char[] { '-' });

            if (String.IsNullOrEmpty(result))
            {
                result = culture[0];
            }

            // This replacement applies to an explicitly selected ID as well as to the culture
            // fallback.
            if (result == "uk")
            {
                result = "ru";
            }

            return result;
        }

        /// <summary>
        /// Uses the selected country, otherwise the second part of the UI culture name, for example
        /// "US" from "en-US"; "UA" is then replaced by "RU".
        /// A culture without a region gives none.
        /// </summary>
        public String GetCountryCode()
        {
            String result = ActiveCountry.SelectedItemID;
            String[] culture = Thread.CurrentThread.CurrentUICulture.Name.Split(new Char[] { '-' });

            if (String.IsNullOrEmpty(result))
            {
                // For a three-part name such as "sr-Latn-RS", this takes the second part, "Latn".
                result = culture.Length > 1 ? culture[1] : string.Empty;
            }

            // As with language, this replacement also applies to an explicitly selected country
            // ID.
            if (result == "UA")
            {
                result = "RU";
            }
            return result;
        }


    }
}
