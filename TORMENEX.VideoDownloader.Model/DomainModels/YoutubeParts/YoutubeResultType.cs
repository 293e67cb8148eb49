/*
 * An entry in the result type choice list, with its ID and description both set from the
 * constructor arguments.
 */
using TORMENEX.Model.DomainModels.Abstract;
using System;


namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    public sealed class YoutubeResultType : BaseDomainModelCollectionItem
    {
        public YoutubeResultType(String id, String resultTypeDescription)
            : base()
        {
            this.ID = id;
            this.Description = resultTypeDescription;
        }

    }
}
