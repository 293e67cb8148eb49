/*
 * An entry in the country choice list, with its ID and description both taken from the constructor
 * arguments.
 */
using TORMENEX.Model.DomainModels.Abstract;
using System;

namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    public sealed class YoutubeCountry : BaseDomainModelCollectionItem
    {
        public YoutubeCountry(String id, String countryDescription)
            : base()
        {
            this.ID = id;
            this.Description = countryDescription;
        }

    }
}
