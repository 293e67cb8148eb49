/*
 * An entry in the sort order choice list, with its ID and description both taken from the
 * constructor arguments.
 */
using TORMENEX.Model.DomainModels.Abstract;
using System;


namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    public sealed class YoutubeSortBy : BaseDomainModelCollectionItem
    {
        public YoutubeSortBy(String id, String sortByDescription)
            :base()
        {
            this.ID = id;
            this.Description = sortByDescription;
        }

    }
}
