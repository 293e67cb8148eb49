/*
 * Downloader exception for age-restricted content. Its only constructor always uses the Code
 * constant as the message, so the message text also identifies it.
 */
using System;
using TORMENEX.VideoDownloader.Model.Abstract;

namespace TORMENEX.VideoDownloader.Model.Exceptions
{
    [Serializable()]
    public class AgeRestrictionException : VideoDownloaderException
    {
        public const string Code = "AgeRestrictionException";

        public AgeRestrictionException()
            : base(AgeRestrictionException.Code)
        {
        }
   }
}
