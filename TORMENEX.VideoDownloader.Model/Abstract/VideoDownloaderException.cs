/*
 * Base exception for the video downloader's own errors, carrying only a message.
 */
using System;

namespace TORMENEX.VideoDownloader.Model.Abstract
{
    [Serializable()]
    public class VideoDownloaderException : Exception
    {
        public VideoDownloaderException(String message) : base(message) { }
    }
}
