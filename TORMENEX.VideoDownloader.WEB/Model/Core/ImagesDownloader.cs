/*
 * Downloads the bytes of a set of video screenshots, up to five at a time, and stores each image
 * on its screenshot. Download blocks until the parallel loop ends. When a GUI callback is given, a
 * separate task polls every 500 ms and hands the callback the screenshots finished since the last
 * poll. The worker threads and the poller share a finished list under a lock, plus a count of
 * unfinished items that the poller watches to know when to stop. Each request waits on its own
 * event, which the shared completion handler sets.
 */
using TORMENEX.Common;
using TORMENEX.Model.DomainModels.Common;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace TORMENEX.VideoDownloader.WEB.Model.Core
{
    internal class ImagesDownloader
    {
        private VideoScreenShot[] screenShots;
        private CancellationToken cancellationToken;
        private object downloadedImagesLocker = new object();
        private List<VideoScreenShot> downloadedImages = new List<VideoScreenShot>();
        /// <summary>
        /// Counts screenshots not yet finished; volatile so the poller sees decrements made on the
        /// worker threads.
        /// </summary>
        private volatile int notDownloadedImages;

        public int NotDownloadedImages { get { return notDownloadedImages; } }

        public ImagesDownloader(IEnumerable<VideoScreenShot> screenShots, CancellationToken cancellationToken)
        {
            this.screenShots = screenShots.ToArray();
            this.cancellationToken = cancellationToken;

            // Starts at the full count; entries skipped for having no path never lower it.
            notDownloadedImages = this.screenShots.Length;
        }

        public void Download(Action<VideoScreenShot[], CancellationToken> guiUpdater)
        {
            if (screenShots == null || screenShots.Length == 0)
                return;

            if (cancellationToken.IsCancellationRequested)
                return;

            if (guiUpdater != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // The poller stops on cancellation, or once the count reaches zero, which the
                    // finally at the end of Download forces.
                    while (!(cancellationToken.IsCancellationRequested || notDownloadedImages <= 0))
                    {
                        var items = GetDownloadedImages();
                        if (items.Length > 0)
                        {
                            guiUpdater(items, cancellationToken);
                        }
                        Thread.Sleep(500);
                    }

                    // Items finished after the last poll are handed on too.
                    var lastItems = GetDownloadedImages();
                    if (lastItems.Length > 0 && !cancellationToken.IsCancellationRequested)
                    {
                        guiUpdater(lastItems, cancellationToken);
                    }
                });
            }

            // Cancelling the token also stops the loop from taking new items, and ForEach then
            // throws OperationCanceledException.
            ParallelOptions po = new ParallelOptions()
            {
                CancellationToken = cancellationToken,
                TaskScheduler = TaskScheduler.Default,
                MaxDegreeOfParallelism = 5
            };

            try
            {
                Parallel.ForEach(screenShots, po, (screenShot, loopState) =>
                {
                    // Skipped entries are neither added to the finished list nor counted down.
                    if (screenShot == null || string.IsNullOrEmpty(screenShot.Path) || po.CancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    try
                    {
                        try
                        {
                            using (var wc = DownloaderSession.CreateWebClient(string.Empty))
                            {
                                Uri uri = new Uri(screenShot.Path);
                                // The state object carries the event and the screenshot to the
                                // shared completion handler, which reads them back by name.
                                dynamic userToken = new ExpandoObject();
                                using (ManualResetEvent completedEvent = new ManualResetEvent(false))
                                {
                                    userToken.completedEvent = completedEvent;
                                    userToken.screenShot = screenShot;
                                    userToken.cancellationToken = cancellationToken;
                                    // The handler is attached before the request starts, so a
                                    // quick answer is not missed; the wait below also stops on
                                    // cancellation and has no other timeout.
                                    wc.DownloadDataCompleted += WebClient_DownloadDataCompleted;
                                    wc.DownloadDataAsync(uri, userToken);

                                    // Waits in 500 ms steps so that a cancelled token frees this
                                    // worker even if the handler never sets the event.
                                    while (!completedEvent.WaitOne(500, false))
                                    {
                                        if (cancellationToken.IsCancellationRequested)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Runs whether the download worked or not, so a failed screenshot is
                            // still handed to the GUI, without bytes.
                            lock (downloadedImagesLocker)
                            {
                                downloadedImages.Add(screenShot);
                                notDownloadedImages--;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);

                        // An exception stops later iterations from starting; the ones already
                        // running finish.
                        loopState.Break();
                    }
                });
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes on to the caller, after the finally below has run.
                throw;
            }
            finally
            {
                // Forced to zero so the poller ends even when items were skipped or the loop
                // stopped early. For example, with three screenshots of which one has no path, the
                // count only falls to one.
                notDownloadedImages = 0;
            }
        }

        public VideoScreenShot[] GetDownloadedImages()
        {
            lock (downloadedImagesLocker)
            {
                // Draining the list means each finished screenshot is returned only once, to
                // whichever caller gets it first.
                VideoScreenShot[] images = downloadedImages.ToArray();
                downloadedImages.Clear();

                return images;
            }
        }

        private void WebClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            dynamic userToken = e.UserState;
            ManualResetEvent completedEvent = userToken.completedEvent as ManualResetEvent;
            VideoScreenShot screenShot = userToken.screenShot as VideoScreenShot;
            try
            {
                try
                {
                    // If the request failed, reading Result throws; the finally still signals the
                    // waiter, and the outer catch logs the exception.
                    if (!e.Cancelled)
                    {
                        screenShot.ImagesBytes = e.Result;
                    }

                    if (e.Error != null)
                    {
                        Log.Error(e.Error);
                    }
                }
                finally
                {
                    // Once the token is cancelled the event is left unset, since the waiting loop
                    // already stops on the token.
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        completedEvent.Set();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
