/*
 * An entry in the upload date choice list, with its ID and description both set from the
 * constructor arguments.
 */
using TORMENEX.Model.DomainModels.Abstract;
using System;


namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    public sealed class YoutubeUpload : BaseDomainModelCollectionItem
    {
        public YoutubeUpload(String id, String uploadDescription)
            : base()
        {
            this.ID = id;
            this.Description = uploadDescription;
        }

    }
}
