/*
 * Records the outcome of fetching one URL: the URL is fixed at construction, and result text, raw
 * bytes and error text are all settable.
 */
using System;

namespace TORMENEX.VideoDownloader.WEB.Model.Core
{
    public class DownloadedResult
    {
        public Uri Url{ get; private set; }
        public string Result { get; set; }
        public byte[] ResultData { get; set; }
        public string Error { get; set; }

        public DownloadedResult(Uri url)
        {
            Url = url;
        }
    }
}
