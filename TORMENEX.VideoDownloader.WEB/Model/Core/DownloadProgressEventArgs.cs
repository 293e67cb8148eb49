using System;

namespace TORMENEX.VideoDownloader.WEB.Model.Core
{
    /// <summary>
    /// Progress of one download: bytes received so far and the total expected.
    /// </summary>
    public class DownloadProgressEventArgs : EventArgs
    {
        public long BytesReceived { get; private set; }
        public long TotalBytesToReceive { get; private set; }

        public DownloadProgressEventArgs(long bytesReceived, long totalBytesToReceive)
        {
            BytesReceived = bytesReceived;
            TotalBytesToReceive = totalBytesToReceive;
        }
    }
}
