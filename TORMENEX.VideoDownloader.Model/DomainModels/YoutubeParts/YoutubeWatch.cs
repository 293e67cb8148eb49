using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using System;

namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    /// <summary>
    /// One search result video; its ID is the site's video identifier.
    /// </summary>
    public sealed class YoutubeWatch : BaseDomainModelCollectionItem
    {
        public String Url
        {
            get
            {
                return String.Format("https://www.youtube.com/watch?v={0}", this.ID);
            }
        }

        public DateTime UploadDateUTC { get; set; }

        /// <summary>
        /// Kept as text next to UploadDateUTC; nothing here keeps the two in step.
        /// </summary>
        public String UploadDate { get; set; }

        public Int32 ViewsCount { get; set; }

        public YoutubeChannel Channel { get; set; }

        public String Memo { get; set; }

        public TimeSpan Duration { get; set; }

        public VideoScreenShot ScreenShot { get; set; }

        public YoutubeWatch(String id, String watchDescription)
            : base()
        {
            this.ID = id;
            this.Description = watchDescription;
        }

    }
}
