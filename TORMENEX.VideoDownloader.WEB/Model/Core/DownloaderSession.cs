/*
 * Downloads one URI as a string, a file or a byte array, and reports the outcome through a wait
 * handle and a result object. The constructor picks the completion handler for the mode and ties
 * the caller's cancellation token to Cancel. Start then begins the request and returns a handle,
 * which is set when the download ends, fails or is cancelled. Progress events update the sizes and
 * call the progress callback, throttled to one call per 400 ms plus one on success. Cancel, the
 * body of Dispose and each throttled callback share one lock, and IsDisposed stops the handle
 * being set once it is freed.
 */
using TORMENEX.Common;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.WEB.Abstract;
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace TORMENEX.VideoDownloader.WEB.Model.Core
{
    public class DownloaderSession: IDisposable
    {
        private DownloaderSessionParameters sessionParameters;
        /// <summary>
        /// Signalled when the download ends in any way; Start resets and returns this same handle,
        /// so callers of every run wait on one object.
        /// </summary>
        private ManualResetEvent downloadCompletedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Time of the last throttled progress call; null until the first, so the first event
        /// always calls back.
        /// </summary>
        private DateTime? lastProgressNotificationTime;
        /// <summary>
        /// Serialises Cancel, the body of Dispose and each throttled progress callback.
        /// </summary>
        private object disposingLocker = new object();
        private IWebClient webClient;
        /// <summary>
        /// Kept so Dispose can detach the Cancel callback from the caller's token.
        /// </summary>
        private CancellationTokenRegistration cancellationRegistration;

        public string ID { get; private set; }
        public DownloadedResult DownloadedResult { get; private set; }
        /// <summary>
        /// Total size as reported by the first progress event; later events leave it unchanged.
        /// </summary>
        public long? Size { get; private set; }
        public long? DownloadedSize { get; private set; }
        public bool IsDisposed { get; private set; }
        public Action<DownloaderSession> ProgressOfDownloading { get; set; }

        public DownloaderSession(DownloaderSessionParameters parameters)
        {
            sessionParameters = parameters;

            // A token that is already cancelled throws OperationCanceledException here, before the
            // registration or the client exists.
            if (sessionParameters.CancellationToken.IsCancellationRequested)
            {
                sessionParameters.CancellationToken.ThrowIfCancellationRequested();
            }
            // Cancelling the token later calls Cancel, which stops the request and releases
            // waiters. Errors from it are logged rather than thrown, since they would otherwise
            // surface in whoever cancels the token.
            cancellationRegistration = sessionParameters.CancellationToken.Register(() =>
            {
                try
                {
                    Cancel();
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }                
            });

            webClient = CreateWebClient(sessionParameters.Cookies);
            webClient.Encoding = sessionParameters.Encoding;
            webClient.Timeout = sessionParameters.Timeout;
            // The result starts with only the URI; the completion handlers fill in Result,
            // ResultData or Error.
            DownloadedResult = new DownloadedResult(sessionParameters.Uri);
            ID = Guid.NewGuid().ToString();
            webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;

            // Only the completion event of the chosen mode is handled, matching the request
            // StartDownload makes for that mode; any other mode throws NotSupportedException.
            switch (sessionParameters.Mode)
            {
                case DownloaderSessionMode.AsString:
                    webClient.DownloadStringCompleted += WebClient_DownloadStringCompleted;
                    break;
                case DownloaderSessionMode.AsFile:
                    webClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;
                    break;
                case DownloaderSessionMode.AsData:
                    webClient.DownloadDataCompleted += WebClient_DownloadDataCompleted;
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        public WaitHandle Start(bool startInBackgroundThread = false)
        {
            // Resetting first means a handle left set by an earlier run or by Cancel does not
            // release new waiters at once.
            downloadCompletedEvent.Reset();

            if (!startInBackgroundThread)
            {
                StartDownload();
            }
            else
            {
                // Runs on a dedicated thread so the caller returns at once; exceptions there are
                // logged and end the download.
                Task.Factory.StartNew(StartDownload, TaskCreationOptions.LongRunning);
            }

            return downloadCompletedEvent;
        }

        public void Cancel()
        {
            lock (disposingLocker)
            {
                // After Dispose the client and handle are freed, so cancelling is then a no-op.
                if (IsDisposed)
                {
                    return;
                }

                try
                {
                    // CancelAsync only requests the stop; setting the handle next releases waiters
                    // without waiting for the completion handler.
                    webClient.CancelAsync();
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }

                try
                {
                    downloadCompletedEvent.Set();
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }
        }

        public void Dispose()
        {
            try
            {
                // Released outside the lock, as it waits for a running callback, which takes the
                // lock in Cancel.
                cancellationRegistration.Dispose();

                lock (disposingLocker)
                {
                    if (IsDisposed)
                    {
                        return;
                    }

                    // Cancel takes the same lock again, which Monitor allows on the same thread.
                    // It runs before IsDisposed is set so its own check does not skip it.
                    Cancel();

                    // Set before the client and handle are freed, so the completion handlers and
                    // StartDownload, which check it, stop setting the handle.
                    IsDisposed = true;

                    try
                    {
                        webClient.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                    }

                    try
                    {
                        downloadCompletedEvent.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                    }

                    // Dropping the callback keeps later progress events from reaching the owner.
                    ProgressOfDownloading = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        public static IWebClient CreateWebClient(string cookies)
        {
            // The proxy comes from the global resolver when one is set; with none, a null proxy is
            // passed and no proxy is used.
            return CreateWebClient(InternetProxy.InternetProxyResolver != null ? InternetProxy.InternetProxyResolver() : null, cookies);
        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressEventArgs e)
        {
            DownloadedSize = e.BytesReceived;

            if (!Size.HasValue)
            {
                // TotalBytesToReceive is taken only once, from the first event.
                Size = e.TotalBytesToReceive;
            }

            if (ProgressOfDownloading != null)
            {
                // Throttle example: events at 0, 150 and 450 ms call back at 0 and 450 ms only,
                // because 150 ms is not more than 400 ms after the last call.
                if (!lastProgressNotificationTime.HasValue ||
                    (lastProgressNotificationTime.HasValue && DateTime.Now.Subtract(lastProgressNotificationTime.Value).TotalMilliseconds > 400))
                {
                    lock (disposingLocker)
                    {
                        // The time is stored before the callback runs, so a callback that throws
                        // still counts toward the throttle.
                        lastProgressNotificationTime = DateTime.Now;

                        try
                        {
                            ProgressOfDownloading.Invoke(this);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex);
                        }
                    }
                }
            }
        }

        private void WebClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // UserState is the session's token, which StartDownload passes as the request's user
            // state.
            CancellationToken userToken = (CancellationToken)e.UserState;

            try
            {
                // A failure is recorded and logged, then thrown into the catch below; the finally
                // still releases waiters.
                if (e.Error != null)
                {
                    DownloadedResult.Error = e.Error.Message;

                    Log.Error(e.Error);

                    throw e.Error;
                }

                // Cancellation by the client or by the token leaves Result unset and only releases
                // waiters in the finally.
                if (e.Cancelled)
                {
                    return;
                }

                if (userToken.IsCancellationRequested)
                {
                    return;
                }

                // A last, unthrottled progress call before the result is stored, made outside the
                // lock.
                if (ProgressOfDownloading != null)
                {
                    ProgressOfDownloading.Invoke(this);
                }

                DownloadedResult.Result = e.Result;
            }
            catch (Exception ex)
            {
                Log.Error(ex);

                DownloadedResult.Error = ex.Message;
            }
            finally
            {
                try
                {
                    // After Dispose the handle is already freed, so it is left alone.
                    if (!IsDisposed)
                    {
                        downloadCompletedEvent.Set();
                    }                    
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }
        }

        private void WebClient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            CancellationToken userToken = (CancellationToken)e.UserState;

            try
            {
                // Once the token is cancelled, errors are not thrown, so a cancelled file download
                // ends at the token check below instead of as an error.
                if (e.Error != null && !userToken.IsCancellationRequested)
                {
                    Exception ex = e.Error;
                    // Walks to the innermost exception, so Error holds the root cause's message;
                    // for A wrapping B wrapping C, C is thrown.
                    while (ex != null)
                    {
                        if (ex.InnerException == null)
                        {
                            break;
                        }
                        else
                        {
                            ex = ex.InnerException;
                        }
                    }
                    throw ex;
                }

                if (e.Cancelled)
                {
                    return;
                }

                if (userToken.IsCancellationRequested)
                {
                    return;
                }

                if (ProgressOfDownloading != null)
                {
                    ProgressOfDownloading.Invoke(this);
                }

                // For files the result is the target path, not the contents.
                DownloadedResult.Result = sessionParameters.TargetFile;
            }
            catch (Exception ex)
            {
                Log.Error(ex);

                DownloadedResult.Error = ex.Message;
            }
            finally
            {
                try
                {
                    if (!IsDisposed)
                    {
                        downloadCompletedEvent.Set();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }
        }

        private void WebClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            CancellationToken userToken = (CancellationToken)e.UserState;

            try
            {
                // Same flow as the string handler, but the bytes go to ResultData.
                if (e.Error != null)
                {
                    DownloadedResult.Error = e.Error.Message;

                    Log.Error(e.Error);

                    throw e.Error;
                }

                if (e.Cancelled)
                {
                    return;
                }

                if (userToken.IsCancellationRequested)
                {
                    return;
                }

                if (ProgressOfDownloading != null)
                {
                    ProgressOfDownloading.Invoke(this);
                }

                DownloadedResult.ResultData = e.Result;
            }
            catch (Exception ex)
            {
                Log.Error(ex);

                DownloadedResult.Error = ex.Message;
            }
            finally
            {
                try
                {
                    if (!IsDisposed)
                    {
                        downloadCompletedEvent.Set();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }
        }

        private void StartDownload()
        {
            try
            {
                // This only begins the request; the outcome arrives in the handler wired in the
                // constructor, which casts the token back from the user state.
                switch (sessionParameters.Mode)
                {
                    case DownloaderSessionMode.AsString:
                        webClient.DownloadStringAsync(sessionParameters.Uri, sessionParameters.CancellationToken);
                        break;
                    case DownloaderSessionMode.AsFile:
                        // The resumable parameter is null unless it was given to CreateForFile,
                        // and it goes with the file request.
                        webClient.DownloadFileAsync(
                            sessionParameters.Uri, 
                            sessionParameters.TargetFile, 
                            sessionParameters.CancellationToken, 
                            sessionParameters.ResumableFileDownloadingParameter);
                        break;
                    case DownloaderSessionMode.AsData:
                        webClient.DownloadDataAsync(sessionParameters.Uri, sessionParameters.CancellationToken);
                        break;
                    default:
                        throw new NotSupportedException();
                }    
            }
            catch (Exception ex)
            {
                Log.Error(ex);

                // A download that can't start ends here, so its waiters are released.
                DownloadedResult.Error = ex.Message;
                if (!IsDisposed)
                {
                    downloadCompletedEvent.Set();
                }
            }            
        }

        public static IWebClient CreateWebClient(InternetProxy proxy, string cookies, int? Timeout = null)
        {
            IWebClient wc = new WebClientEx();

            // Headers are cleared, so the client starts with only the cookie header, if cookies
            // are given.
            wc.Headers.Clear();
            if (!string.IsNullOrEmpty(cookies))
            {
                wc.Headers.Add(HttpRequestHeader.Cookie, cookies);
            }

            WebProxy wp = null;
            // A proxy is used only with a non-empty server and a port above zero; otherwise Proxy
            // is null. For example, server "proxy" and port 8080 give the address "proxy:8080"
            // with the given user name and password.
            if (proxy != null && !string.IsNullOrEmpty(proxy.Server))
            {
                if (proxy.Port.HasValue)
                {
                    if (proxy.Port.Value > 0)
                    {
                        wp = new WebProxy(string.Format("{0}:{1}", proxy.Server, proxy.Port));
                        wp.Credentials = new NetworkCredential(proxy.UserName, proxy.Password);
                        wp.UseDefaultCredentials = false;
                        // Local addresses skip the proxy.
                        wp.BypassProxyOnLocal = true;
                    }
                }
            }
            wc.Proxy = wp;

            return wc;
        }
    }
}
