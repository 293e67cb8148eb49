/*
 * An entry in the feature choice list, with its ID and description both taken from the constructor
 * arguments.
 */
using TORMENEX.Model.DomainModels.Abstract;
using System;


namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    public sealed class YoutubeFeature : BaseDomainModelCollectionItem
    {
        public YoutubeFeature(String id, String featureDescription)
            : base()
        {
            this.ID = id;
            this.Description = featureDescription;
        }

    }
}
