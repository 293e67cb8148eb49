/*
 * Downloader exception for a source value that is not correct, carrying the caller's message.
 */
using System;
using TORMENEX.VideoDownloader.Model.Abstract;

namespace TORMENEX.VideoDownloader.Model.Exceptions
{
    [Serializable()]
    public class SourceValueIsNotCorrectException : VideoDownloaderException
    {
        public SourceValueIsNotCorrectException(String message):base(message) { }
    }
}
