/*
 * Holds the application's user settings: default quality, behaviour when a file already exists,
 * the save folder, recent-item history, browser extensions, connection and proxy, the download
 * limit, actions after downloads, double-click actions on search results, and update checks. The
 * two option lists carry JsonIgnore, so Newtonsoft.Json leaves them out of the serialized form and
 * they come only from the constructor. The constructor fills those lists and then sets defaults,
 * some of which point into them.
 */
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using TORMENEX.Common;


namespace TORMENEX.VideoDownloader.Model.DomainModels
{
    public class Settings : BaseDomainModel
    {

        /// <summary>
        /// The full set of quality choices in ascending order, the same members as the VideoQuality
        /// enum.
        /// </summary>
        [JsonIgnore]
        public List<VideoQuality> DefaultVideoQualities { get; private set; }
        /// <summary>
        /// The constructor sets this to p1080, and null is also allowed.
        /// </summary>
        public VideoQuality? DefaultVideoQuality { get; set; }

        /// <summary>
        /// The constructor turns on only IfFileExistsAllwaysOverwrite, and nothing here keeps the
        /// three options exclusive of one another.
        /// </summary>
        public Boolean IfFileExistsPromptMe { get; set; }
        public Boolean IfFileExistsAllwaysGenerateNewName { get; set; }
        public Boolean IfFileExistsAllwaysOverwrite { get; set; }

        public String DefaultFolderToSaveDownloads { get; set; }

        public Boolean SaveRecentUrls { get; set; }
        public Boolean SaveRecentFolders { get; set; }
        public Boolean SaveRecentSearchKeywords { get; set; }

        public Boolean EnableIEExtension { get; set; }
        public Boolean EnableFirefoxExtension { get; set; }
        public Boolean EnableChromeExtension { get; set; }

        public Boolean DirectInternetConnection { get; set; }
        public Boolean ManualProxyConfiguration { get; set; }
        public String ProxyServer { get; set; }
        public Int32? ProxyPort { get; set; }
        public String ProxyUser { get; set; }
        public String ProxyPassword { get; set; }

        public Int32 MaximumNumberOfSimultaneousDownloads { get; set; }

        public Boolean AccelerateDownloads { get; set; }
        public Boolean AutoRemoveCompletedItems { get; set; }
        public Boolean AutoOpenOutputFolderWhenDone { get; set; }
        public Boolean AutoCloseThisWindowWhenDone { get; set; }
        public Boolean AutoShutdownThisComputerWhenAllDone { get; set; }

        public Boolean DoubleClickSearchResultOpenOriginalWebPage { get; set; }
        public Boolean DoubleClickSearchDownloadVideo { get; set; }
        public Boolean DoubleClickSearchPlayVideo { get; set; }

        public Boolean CheckForUpdatesAutomatically { get; set; }

        /// <summary>
        /// The choice list for the update period, which is rebuilt on every construction instead of
        /// being stored.
        /// </summary>
        [JsonIgnore]
        public BaseDomainModelCollection<UpdatePeriod> CheckForUpdatePeriods { get; private set; }

        /// <summary>
        /// This is stored with the settings, and after construction it points at the One Week entry
        /// of CheckForUpdatePeriods.
        /// </summary>
        public UpdatePeriod CheckForUpdatePeriod { get; set; }


        public Settings()
            : base()
        {
            this.DefaultVideoQualities = new List<VideoQuality>();
            this.DefaultVideoQualities.Add(VideoQuality.p144);
            this.DefaultVideoQualities.Add(VideoQuality.p240);
            this.DefaultVideoQualities.Add(VideoQuality.p360);
            this.DefaultVideoQualities.Add(VideoQuality.p480);
            this.DefaultVideoQualities.Add(VideoQuality.p720);
            this.DefaultVideoQualities.Add(VideoQuality.p1080);
            this.DefaultVideoQualities.Add(VideoQuality.p1440);
            this.DefaultVideoQualities.Add(VideoQuality.p2160);
            this.DefaultVideoQuality = VideoQuality.p1080;

            this.CheckForUpdatePeriods = new BaseDomainModelCollection<UpdatePeriod>();
            // Each period is created from a fixed ID string rather than a generated one, so its ID
            // is the same on every run.
            this.CheckForUpdatePeriods.Items.Add(new UpdatePeriod(ObjectID.Create("{042128d7-1231-4085-ac61-3182df6322db}")) { Code = "OneDay", Description = "One Day" });
            this.CheckForUpdatePeriods.Items.Add(new UpdatePeriod(ObjectID.Create("{15fed5fd-8a7c-4800-aeea-f4f53d5a1866}")) { Code = "OneWeek", Description = "One Week" });
            // Index 1 is the second entry added just above, One Week, so the default period is
            // weekly.
            this.CheckForUpdatePeriod = CheckForUpdatePeriods.Items[1];

            // Of the three double-click options only play video is on by default, and the
            // connection starts as direct with no manual proxy.
            this.DoubleClickSearchPlayVideo = true;
            this.DirectInternetConnection = true;
            this.IfFileExistsAllwaysOverwrite = true;
            this.MaximumNumberOfSimultaneousDownloads = 5;

            // Resolved by the OS when the settings object is created, and it can be an empty
            // string if the user has no such folder.
            this.DefaultFolderToSaveDownloads = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            this.CheckForUpdatePeriod = CheckForUpdatePeriods.Items[1];
            this.CheckForUpdatesAutomatically = true;

        }




    }
}
