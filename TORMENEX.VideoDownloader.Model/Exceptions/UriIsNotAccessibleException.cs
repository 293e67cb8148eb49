/*
 * Downloader exception for a URI that cannot be accessed, carrying the caller's message.
 */
using System;
using TORMENEX.VideoDownloader.Model.Abstract;

namespace TORMENEX.VideoDownloader.Model.Exceptions
{
    [Serializable()]
    public class UriIsNotAccessibleException : VideoDownloaderException
    {
        public UriIsNotAccessibleException(String message):base(message) { }

    }
}
