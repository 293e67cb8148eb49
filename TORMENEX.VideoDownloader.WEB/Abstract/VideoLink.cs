/*
 * One downloadable stream: its source URI, resolution, display name and file extension, set only
 * by subclasses.
 */
namespace TORMENEX.VideoDownloader.WEB.Abstract
{
    abstract class VideoLink
    {
        public virtual string OriginalUri { get; protected set; }
        public virtual int Resolution { get; protected set; }
        public virtual string FullName { get; protected set; }
        public virtual string FileExtension { get; protected set; }
    }
}
