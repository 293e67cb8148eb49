using TORMENEX.VideoDownloader.WEB.Abstract;

namespace TORMENEX.VideoDownloader.WEB.Model.LinksExtractor.Facebook
{
    /// <summary>
    /// One stream that the site offers for a video.
    /// </summary>
    internal class FacebookLink : VideoLink
    {
        public FacebookLink(string url, int resolution, string title, string extension)
        {
            OriginalUri = url;
            Resolution = resolution;
            FullName = title;
            FileExtension = extension;
        }
    }
}
