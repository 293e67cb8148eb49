/*
 * An entry in the watch hint list, with its ID and description both taken from the constructor
 * arguments.
 */
using TORMENEX.Model.DomainModels.Abstract;
using System;

namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    public sealed class YoutubeWatchHint : BaseDomainModelCollectionItem
    {
        public YoutubeWatchHint(String id, String watchHintDescription)
            : base()
        {
            this.ID = id;
            this.Description = watchHintDescription;
        }

    }
}
