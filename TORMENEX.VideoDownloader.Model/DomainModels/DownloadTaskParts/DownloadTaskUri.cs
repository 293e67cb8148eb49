/*
 * Pairs a URI with a file name, and both start null and can be set freely.
 */
using System;

namespace TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts
{
    public class DownloadTaskUri
    {
        public Uri Uri { get; set; }
        public String FileName { get; set; }

        public DownloadTaskUri()
        {
        }



    }
}
