/*
 * An entry in the language choice list, with its ID and description both set from the constructor
 * arguments.
 */
using TORMENEX.Model.DomainModels.Abstract;
using System;

namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    public sealed class YoutubeLanguage : BaseDomainModelCollectionItem
    {
        public YoutubeLanguage(String id, String languageDescription)
            : base()
        {
            this.ID = id;
            this.Description = languageDescription;
        }

    }
}
