/*
 * One search criterion's current state: free text and a selected item ID, which starts as whatever
 * ObjectID.Create returns for null.
 */
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Common;
using System;

namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    public class YoutubeSearchFilter : BaseDomainModel
    {
        public String Text { get; set; }
        public String SelectedItemID { get; set; }

        public YoutubeSearchFilter()
            : base()
        {
            SelectedItemID = ObjectID.Create(null);
        }
    }
}
