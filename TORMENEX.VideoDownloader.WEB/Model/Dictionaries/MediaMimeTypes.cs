using TORMENEX.VideoDownloader.WEB.Abstract;

namespace TORMENEX.VideoDownloader.WEB.Model.Dictionaries
{
    /// <summary>
    /// File extension of each video MIME type, such as ".mp4" for "video/mp4".
    /// </summary>
    internal class MediaMimeTypes : MediaDictionary
    {
        public override void Load()
        {
            ReadDictionaryFromResources("MediaMimeTypes.txt");
        }
    }
}
