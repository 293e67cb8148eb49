/*
 * Abstracts an HTTP client. Headers, proxy, encoding and an optional timeout shape each request.
 * Strings can be fetched synchronously or asynchronously, and files and raw data asynchronously.
 * Each asynchronous kind reports completion through its own event, and progress comes through a
 * shared event. The client is disposable.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.Threading;
using TORMENEX.VideoDownloader.WEB.Model.Core;

namespace TORMENEX.VideoDownloader.WEB.Abstract
{
    public interface IWebClient : IDisposable
    {
        WebHeaderCollection Headers { get; set; }
        IWebProxy Proxy { get; set; }
        Encoding Encoding { get; set; }
        /// <summary>
        /// Nullable so that an implementation can leave the request's own default timeout in place
        /// when no value is set.
        /// </summary>
        int? Timeout { get; set; }

        event Action<object, DownloadProgressEventArgs> DownloadProgressChanged;

        event Action<object, DownloadStringCompletedEventArgs> DownloadStringCompleted;

        event Action<object, AsyncCompletedEventArgs> DownloadFileCompleted;

        event Action<object, DownloadDataCompletedEventArgs> DownloadDataCompleted;

        string DownloadString(string url);

        void DownloadStringAsync(Uri uri, CancellationToken cancellationToken);

        /// <summary>
        /// The resumable parameter lets a file download start at a byte offset and record where it
        /// ended.
        /// </summary>
        void DownloadFileAsync(Uri uri, string targetFile, CancellationToken cancellationToken, ResumableFileDownloadingParameter resumableFileDownloadingParameter);

        void DownloadDataAsync(Uri uri, object userToken);

        void CancelAsync();
    }
}
