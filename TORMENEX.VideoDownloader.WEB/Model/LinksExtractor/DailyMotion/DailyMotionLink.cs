using TORMENEX.VideoDownloader.WEB.Abstract;

namespace TORMENEX.VideoDownloader.WEB.Model.LinksExtractor.DailyMotion
{
    /// <summary>
    /// One stream that the site offers for a video.
    /// </summary>
    internal class DailyMotionLink : VideoLink
    {
        public DailyMotionLink(string url, int resolution, string title, string extension)
        {
            OriginalUri = url;
            Resolution = resolution;
            FullName = title;
            FileExtension = extension;
        }
    }
}
