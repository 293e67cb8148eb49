/*
 * Groups five lists of the site's search options, each a nested YoutubeFilter built from a
 * resource name and a dictionary type. Construction only records those two values; no resource is
 * read until Load, which has each list read its own resource in turn, so Load has to run before
 * the lists' entries are used. SortBy alone is typed Sort, the other four Filter.
 */
using TORMENEX.VideoDownloader.WEB.Abstract;

namespace TORMENEX.VideoDownloader.WEB.Model.Dictionaries.Filters
{
    /// <summary>
    /// The site's search filters, whose codes go into "filters=", and its sort orders, whose codes
    /// go into "search_sort=".
    /// </summary>
    public class YoutubeFilters
    {
        public MediaDictionary Durations { get; private set; }
        public MediaDictionary Features { get; private set; }
        public MediaDictionary Types { get; private set; }
        public MediaDictionary UploadDate { get; private set; }
        public MediaDictionary SortBy { get; private set; }

        public YoutubeFilters()
        {
            Durations = new YoutubeFilter("YoutubeDurations.txt", YoutubeDictionaryType.Filter);
            Features = new YoutubeFilter("YoutubeFeatures.txt", YoutubeDictionaryType.Filter);
            Types = new YoutubeFilter("YoutubeTypes.txt", YoutubeDictionaryType.Filter);
            UploadDate = new YoutubeFilter("YoutubeUploadDates.txt", YoutubeDictionaryType.Filter);
            SortBy = new YoutubeFilter("YoutubeSortBy.txt", YoutubeDictionaryType.Sort);
        }

        public void Load()
        {
            Durations.Load();
            Features.Load();
            Types.Load();
            UploadDate.Load();
            SortBy.Load();
        }

        /// <summary>
        /// One filter or sort list, read from its resource.
        /// </summary>
        private class YoutubeFilter : MediaDictionary
        {
            /// <summary>
            /// Kept from construction until Load passes it to ReadDictionaryFromResources.
            /// </summary>
            private readonly string resourceName;

            public YoutubeFilter(string resourceName, YoutubeDictionaryType dictionaryType)
            {
                this.resourceName = resourceName;
                // Set here rather than in Load, so the type is known even before any entries are
                // read.
                DictionaryType = dictionaryType;
            }

            public override void Load()
            {
                ReadDictionaryFromResources(resourceName);
            }
        }
    }
}
