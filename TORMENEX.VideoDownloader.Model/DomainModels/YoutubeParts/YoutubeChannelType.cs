/*
 * The kinds of YouTube channel a YoutubeChannel entry can have.
 */
namespace TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts
{
    public enum YoutubeChannelType
    {
        User = 0,
        Channel = 1,
        Show = 2
    }
}
