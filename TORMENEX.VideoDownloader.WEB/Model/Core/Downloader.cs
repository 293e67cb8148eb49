using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace TORMENEX.VideoDownloader.WEB.Model.Core
{
    /// <summary>
    /// Runs one downloader session at a time and waits for it: a page as a string, or streams as
    /// files one after another, with their progress added up.
    /// </summary>
    internal class Downloader : IDisposable
    {
        private readonly object sessionLocker = new object();
        private DownloaderSession session;
        private bool isDisposed;

        /// <summary>
        /// Called with the bytes received and the total expected, all parts together.
        /// </summary>
        public Action<long, long> ProgressOfDownloading { get; set; }

        /// <summary>
        /// Bytes received by the last download, all parts together; for files, their whole length.
        /// </summary>
        public long? DownloadedSize { get; private set; }

        /// <summary>
        /// Null when there is no address; otherwise the session's result, whose Error is set when
        /// the download failed.
        /// </summary>
        public DownloadedResult DownloadAsString(string cookies, Uri uri, CancellationToken token)
        {
            if (uri == null)
            {
                return null;
            }

            DownloadedSize = 0;
            return Run(DownloaderSessionParameters.CreateForString(uri, cookies, token, Encoding.UTF8), 0);
        }

        /// <summary>
        /// One address is saved as targetFile; several (video, then audio) as part files beside it,
        /// "Name.part1.mp4", "Name.part2.mp4". Stops after a part that failed or was cancelled.
        /// </summary>
        public DownloadedResult[] DownloadAsFile(string cookies, Uri[] uris, string targetFile, CancellationToken token)
        {
            var results = new List<DownloadedResult>();
            DownloadedSize = 0;
            for (int i = 0; i < uris.Length; i++)
            {
                string file = uris.Length == 1 ? targetFile : GetPartFile(targetFile, i + 1);
                var parameters = DownloaderSessionParameters.CreateForFile(uris[i], cookies, token, Encoding.UTF8, file, new ResumableFileDownloadingParameter());

                DownloadedResult result = Run(parameters, DownloadedSize.Value);
                results.Add(result);
                if (token.IsCancellationRequested || !string.IsNullOrEmpty(result.Error))
                {
                    break;
                }
            }

            return results.ToArray();
        }

        public void Dispose()
        {
            lock (sessionLocker)
            {
                isDisposed = true;
                if (session != null)
                {
                    session.Dispose();
                }
            }
        }

        private DownloadedResult Run(DownloaderSessionParameters parameters, long sizeBefore)
        {
            var newSession = new DownloaderSession(parameters);
            lock (sessionLocker)
            {
                if (isDisposed)
                {
                    newSession.Dispose();
                    throw new ObjectDisposedException(GetType().Name);
                }
                session = newSession;
            }

            newSession.ProgressOfDownloading = s => ReportProgress(sizeBefore + (s.DownloadedSize ?? 0), sizeBefore + (s.Size ?? 0));
            try
            {
                newSession.Start().WaitOne();
                return newSession.DownloadedResult;
            }
            finally
            {
                lock (sessionLocker)
                {
                    session = null;
                }
                newSession.Dispose();
            }
        }

        private void ReportProgress(long received, long total)
        {
            DownloadedSize = received;
            var progress = ProgressOfDownloading;
            if (progress != null)
            {
                progress(received, total);
            }
        }

        private static string GetPartFile(string targetFile, int index)
        {
            return Path.Combine(Path.GetDirectoryName(targetFile), string.Format("{0}.part{1}{2}", Path.GetFileNameWithoutExtension(targetFile), index, Path.GetExtension(targetFile)));
        }
    }
}
