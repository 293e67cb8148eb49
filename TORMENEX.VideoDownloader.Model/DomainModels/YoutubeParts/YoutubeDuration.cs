/*
 * An entry in the duration choice list, with its ID and description both set from the constructor
 * arguments.
 */
using TORMENEX.Model.DomainModels.Abstract;
using System;

namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    public sealed class YoutubeDuration : BaseDomainModelCollectionItem
    {

        public YoutubeDuration(String id, String durationDescription)
            : base()
        {
            this.ID = id;
            this.Description = durationDescription;
        }

    }
}
