/*
 * Holds the settings of one DownloaderSession. The constructor is private, so instances come from
 * the three factories. Each factory fixes the mode and fills the fields that mode doesn't use: the
 * string and data forms get an empty target file, and the data form uses UTF-8. Only Timeout can
 * change after creation.
 */
using System;
using System.Threading;

namespace TORMENEX.VideoDownloader.WEB.Model.Core
{
    public class DownloaderSessionParameters
    {
        public Uri Uri { get; private set; }
        public DownloaderSessionMode Mode { get; private set; }
        public string Cookies { get; private set; }
        public CancellationToken CancellationToken { get; private set; }
        public System.Text.Encoding Encoding { get; private set; }
        public string TargetFile { get; private set; }
        public int? Timeout { get; set; }
        /// <summary>
        /// Set only by CreateForFile, and null there when not given.
        /// </summary>
        public ResumableFileDownloadingParameter ResumableFileDownloadingParameter { get; private set; }

        private DownloaderSessionParameters(Uri uri, DownloaderSessionMode mode, string cookies, CancellationToken token, System.Text.Encoding encoding, string targetFile)
        {
            Uri = uri;
            Mode = mode;
            Cookies = cookies;
            CancellationToken = token;
            Encoding = encoding;
            TargetFile = targetFile;
        }

        public static DownloaderSessionParameters CreateForFile(
            Uri uri, string cookies, CancellationToken token, 
            System.Text.Encoding encoding, string targetFile, 
            ResumableFileDownloadingParameter resumableFileDownloadingParameter = null)
        {
            // Set through an initializer, as the constructor has no parameter for it.
            return new DownloaderSessionParameters(uri, DownloaderSessionMode.AsFile, cookies, token, encoding, targetFile)
            {
                ResumableFileDownloadingParameter = resumableFileDownloadingParameter
            };
        }

        public static DownloaderSessionParameters CreateForString(
            Uri uri, string cookies, 
            CancellationToken token, 
            System.Text.Encoding encoding)
        {
            return new DownloaderSessionParameters(uri, DownloaderSessionMode.AsString, cookies, token, encoding, string.Empty);
        }

        public static DownloaderSessionParameters CreateForData(
            Uri uri, string cookies, 
            CancellationToken token)
        {
            // The encoding is fixed to UTF-8 here, as callers of this factory cannot pass one.
            return new DownloaderSessionParameters(uri, DownloaderSessionMode.AsData, cookies, token, System.Text.Encoding.UTF8, string.Empty);
        }
    }
}
