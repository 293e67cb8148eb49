/*
 * Wraps System.Net.WebClient behind IWebClient. Header, proxy, encoding and timeout settings pass
 * straight through to the inner client, and its progress and completion events are re-raised to
 * this class's subscribers. String and data downloads go directly to the inner client. File
 * downloads instead run on a background task that builds its own HttpWebRequest, copying headers,
 * timeout and proxy from this wrapper. That task resumes from an existing partial file with a
 * Range header and reports progress and completion itself.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using TORMENEX.Common;

namespace TORMENEX.VideoDownloader.WEB.Model.Core
{
    class WebClientEx : Abstract.IWebClient
    {
        const int CHUNK_SIZE = 262144;	//256KB of chunk size
        /// <summary>
        /// Owned by this wrapper and disposed with it. The settings properties read it live, so a
        /// file download uses whatever values they hold when its request is built.
        /// </summary>
        readonly WebClient webClient;
        public WebHeaderCollection Headers
        {
            get { return webClient.Headers; }
            set { webClient.Headers = value; }
        }
        public IWebProxy Proxy
        {
            get { return webClient.Proxy; }
            set { webClient.Proxy = value; }
        }
        public Encoding Encoding
        {
            get { return webClient.Encoding; }
            set { webClient.Encoding = value; }
        }
        /// <summary>
        /// Applied to every request. Null keeps the HttpWebRequest default.
        /// </summary>
        public int? Timeout
        {
            get { return webClient.Timeout; }
            set { webClient.Timeout = value; }
        }
        public event Action<object, DownloadProgressEventArgs> DownloadProgressChanged;

        public event Action<object, DownloadStringCompletedEventArgs> DownloadStringCompleted;

        public event Action<object, AsyncCompletedEventArgs> DownloadFileCompleted;

        public event Action<object, DownloadDataCompletedEventArgs> DownloadDataCompleted;

        #region Construction

        /// <summary>
        /// Subscribes once to each inner event. The handlers forward to this class's events, so
        /// callers never touch the inner client.
        /// </summary>
        public WebClientEx()
        {
            this.webClient = new WebClient();
            this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.WebClient_DownloadProgressChanged);
            this.webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(this.WebClient_DownloadStringCompleted);
            this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.WebClient_DownloadFileCompleted);
            this.webClient.DownloadDataCompleted += new DownloadDataCompletedEventHandler(this.WebClient_DownloadDataCompleted);
        }

        #endregion Construction

        #region Methods

        public string DownloadString(string url)
        {
            return this.webClient.DownloadString(url);
        }

        public void DownloadStringAsync(Uri uri, CancellationToken cancellationToken)
        {
            // The token is passed as the inner client's user state, so it comes back as UserState
            // in the completion args; stopping this request goes through CancelAsync.
            this.webClient.DownloadStringAsync(uri, cancellationToken);
        }

        /// <summary>
        /// Returns once the background task is queued. The outcome arrives through
        /// DownloadFileCompleted and progress through DownloadProgressChanged, both raised from
        /// that task's thread.
        /// </summary>
        public void DownloadFileAsync(Uri uri, string targetFile, CancellationToken cancellationToken, ResumableFileDownloadingParameter resumableFileDownloadingParameter = null)
        {
            AsyncDownloadFileWithResuming(uri, targetFile, cancellationToken, resumableFileDownloadingParameter);
        }

        public void DownloadDataAsync(Uri uri, object userToken)
        {
            this.webClient.DownloadDataAsync(uri, userToken);
        }

        public void CancelAsync()
        {
            // Only reaches the inner client, so it stops string and data downloads; a file
            // download started by DownloadFileAsync reacts only to its cancellation token.
            this.webClient.CancelAsync();
        }

        public void Dispose()
        {
            this.webClient.Dispose();
        }

        #endregion Methods

        #region WebClient.Events

        private void WebClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            if (this.DownloadDataCompleted != null)
            {
                this.DownloadDataCompleted(sender, e);
            }
        }
        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (this.DownloadFileCompleted != null)
            {
                this.DownloadFileCompleted(sender, e);
            }
        }

        private void WebClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (this.DownloadStringCompleted != null)
            {
                this.DownloadStringCompleted(sender, e);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one passes the wrapper as sender and converts the
        /// arguments to DownloadProgressEventArgs.
        /// </summary>
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (DownloadProgressChanged != null)
            {
                this.DownloadProgressChanged(this, new DownloadProgressEventArgs(e.BytesReceived, e.TotalBytesToReceive));
            }
        }
        #endregion WebClient.Events

        #region Private methods

        private void AsyncDownloadFileWithResuming(Uri uri, string targetFile, CancellationToken cancellationToken, ResumableFileDownloadingParameter resumableFileDownloadingParameter)
        {
            // Runs on a thread pool thread and the returned task is not kept. Exceptions from the
            // request loop are caught inside it and reported through the completion event.
            Task.Factory.StartNew(() => {
                DownloadFileWithResuming(uri, targetFile, cancellationToken, resumableFileDownloadingParameter);
            });
        }

        /// <summary>
        /// Example: a 1000-byte partial file sets From to 1000 and sends "bytes=1000-". A 206
        /// answer with 500 bytes is appended, and To ends at 1500. A 200 answer resets From to 0
        /// and rewrites the file from the start.
        /// </summary>
        private void DownloadFileWithResuming(Uri uri, string targetFile, CancellationToken cancellationToken, ResumableFileDownloadingParameter resumableFileDownloadingParameter)
        {
            Exception exception = null;

            // Only a 416 answer sets retryRequested. Starting at 1, the counter allows exactly one
            // fresh attempt: the first 416 drops it to 0 and the loop repeats, and a second drops
            // it to -1 and the loop stops.
            bool retryRequested = false;
            int retryCounter = 1;
            do
            {
                try
                {
                    if (retryRequested)
                    {
                        // Clearing the earlier error lets a successful fresh attempt complete
                        // without one.
                        exception = null;
                        retryRequested = false;

                        //Reset downloading from scratch and remove partial downloaded file
                        File.Delete(targetFile);
                        // With no parameter and no file left, the next request has no Range header
                        // and fetches the whole resource.
                        resumableFileDownloadingParameter = null;
                    }

                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(SiteAddress.Resolve(uri));
                    // Carries the client's headers, such as its cookie, as string downloads do.
                    httpWebRequest.Headers.Add(this.Headers);
                    if (this.Timeout.HasValue)
                    {
                        httpWebRequest.Timeout = this.Timeout.Value;
                    }

                    httpWebRequest.Proxy = this.Proxy;
                    //Check file
                    FileInfo targetFileInfo = new FileInfo(targetFile);
                    // An existing file always sets the resume point: From becomes its length,
                    // whatever the caller passed. With no file, a caller-supplied From is kept.
                    if (targetFileInfo.Exists)
                    {
                        if (resumableFileDownloadingParameter == null)
                        {
                            resumableFileDownloadingParameter = new ResumableFileDownloadingParameter();
                        }

                        resumableFileDownloadingParameter.From = targetFileInfo.Length;
                    }

                    if (resumableFileDownloadingParameter != null)
                    {
                        // A To below 1 means no upper bound, so AddRange(From) sends
                        // "bytes=From-". Otherwise the inclusive range "bytes=From-To" is sent.
                        if (resumableFileDownloadingParameter.To < 1)
                        {
                            httpWebRequest.AddRange(resumableFileDownloadingParameter.From);
                        }
                        else
                        {
                            httpWebRequest.AddRange(resumableFileDownloadingParameter.From, resumableFileDownloadingParameter.To);
                        }
                    }

                    using (var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                    {
                        // A server that ignores the range answers 200 with the whole file, which is
                        // then written from the start.
                        if (resumableFileDownloadingParameter != null && httpWebResponse.StatusCode != HttpStatusCode.PartialContent)
                        {
                            resumableFileDownloadingParameter.From = 0;
                        }

                        //In resuming downloading case - Content lenght is just differential - not whole
                        if (resumableFileDownloadingParameter != null)
                        {
                            resumableFileDownloadingParameter.Length = httpWebResponse.ContentLength;
                        }

                        // Total used for progress. With From 1000 and a 206 carrying 500 bytes it
                        // is 1500; after a 200 reset, From is 0 and the total is the content
                        // length alone.
                        long downloadingContentLength = resumableFileDownloadingParameter == null ? httpWebResponse.ContentLength : resumableFileDownloadingParameter.From + httpWebResponse.ContentLength;
                        using (var responseStream = httpWebResponse.GetResponseStream())
                        {
                            // OpenOrCreate keeps the bytes before From, and the position moves to
                            // From so new data lands after them.
                            using (var targetFileStream = new FileStream(targetFile, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                            {
                                if (resumableFileDownloadingParameter != null)
                                {
                                    // SetLength cuts off anything past From, so a file longer than
                                    // the resume point is trimmed, and after a 200 reset the file
                                    // is emptied.
                                    targetFileStream.SetLength(resumableFileDownloadingParameter.From);
                                    targetFileStream.Position = resumableFileDownloadingParameter.From;
                                }

                                // The first report carries the starting offset, so a resumed
                                // download starts from its existing size rather than zero.
                                NotifyAboutProgressChanging(targetFileStream.Position, downloadingContentLength);

                                // The token is checked only between reads, so a Read that blocks
                                // delays noticing a cancellation.
                                cancellationToken.ThrowIfCancellationRequested();

                                byte[] chunk = new byte[CHUNK_SIZE];
                                int read = responseStream.Read(chunk, 0, CHUNK_SIZE);
                                cancellationToken.ThrowIfCancellationRequested();

                                while (read > 0)
                                {
                                    targetFileStream.Write(chunk, 0, read);

                                    NotifyAboutProgressChanging(targetFileStream.Position, downloadingContentLength);

                                    read = responseStream.Read(chunk, 0, CHUNK_SIZE);
                                    cancellationToken.ThrowIfCancellationRequested();
                                }

                                if (resumableFileDownloadingParameter != null)
                                {
                                    // Records the offset reached after the last chunk, 1500 in the
                                    // example above.
                                    resumableFileDownloadingParameter.To = targetFileStream.Position;
                                }
                            }
                        }   
                    }

                    cancellationToken.ThrowIfCancellationRequested();
                }
                catch (Exception exc)
                {
                    // Every failure ends here, including the OperationCanceledException from
                    // ThrowIfCancellationRequested, and is kept as the error reported after the
                    // loop.
                    exception = exc;
                    //Check if the server doesn't support resuming
                    if (exception.Message.Contains("(416)"))
                    {
                        //We don't want to reteive whole file - so just run one attempt
                        retryRequested = true;
                        retryCounter--;
                    }
                    else
                    {
                        // A 416 is not logged. Any other error is logged and ends the loop, since
                        // retryRequested stays false.
                        TORMENEX.Common.Log.Error(exc);
                    }
                }
            } while (retryRequested && retryCounter >= 0);

            // Cancelled is always false here, so a cancellation shows only as the Error in the
            // args, and the token is passed as UserState.
            var args = new AsyncCompletedEventArgs(exception, false, cancellationToken);
            WebClient_DownloadFileCompleted(this, args); //faked with original sender
        }

        /// <summary>
        /// Called from the download task's thread, with this wrapper as sender.
        /// </summary>
        private void NotifyAboutProgressChanging(long bytesReceived, long totalBytesToReceive)
        {
            if (DownloadProgressChanged != null)
            {
                DownloadProgressChanged(this, new DownloadProgressEventArgs(bytesReceived, totalBytesToReceive));
            }
        }
        #endregion Private methods
    }
}
