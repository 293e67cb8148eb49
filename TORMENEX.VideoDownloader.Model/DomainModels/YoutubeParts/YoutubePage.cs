/*
 * An entry in the result page list, with its ID and description both taken from the constructor
 * arguments.
 */
using TORMENEX.Model.DomainModels.Abstract;
using System;

namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    public sealed class YoutubePage : BaseDomainModelCollectionItem
    {
        public YoutubePage(String id, String pageDescription)
            : base()
        {
            this.ID = id;
            this.Description = pageDescription;
        }

    }
}
