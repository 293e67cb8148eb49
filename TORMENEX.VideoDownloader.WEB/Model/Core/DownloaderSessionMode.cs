/*
 * Names three result forms: text, a file, or raw bytes.
 */
using System.IO.Compression;
using TORMENEX.Common;

namespace TORMENEX.VideoDownloader.WEB.Model.Core
{
    public enum DownloaderSessionMode { AsString, AsFile, AsData }
}
