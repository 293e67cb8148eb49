namespace TORMENEX.VideoDownloader.WEB.Model.Core
{
    /// <summary>
    /// Byte range of a resumed file download: From is the first byte wanted, To below 1 means up to
    /// the end, and Length is the length of the part the server sent.
    /// </summary>
    public class ResumableFileDownloadingParameter
    {
        public long From { get; set; }
        public long To { get; set; }
        public long Length { get; set; }
    }
}
