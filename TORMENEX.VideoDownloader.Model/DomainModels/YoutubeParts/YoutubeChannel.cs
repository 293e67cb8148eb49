/*
 * A channel entry, used in the channel hint list and as a video's channel, made of an ID, a
 * description and a channel type. The two-argument constructor sets the type to User.
 */
using TORMENEX.Model.DomainModels.Abstract;
using System;

namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    public sealed class YoutubeChannel : BaseDomainModelCollectionItem
    {
        public YoutubeChannelType ChannelType { get; set; }

        public YoutubeChannel(String id, String channelDescription)
            : this(id, channelDescription, YoutubeChannelType.User)
        { }

        public YoutubeChannel(String id, String channelDescription, YoutubeChannelType channelType)
            : base()
        {

            this.ID = id;
            this.Description = channelDescription;
            this.ChannelType = channelType;

        }

    }
}
