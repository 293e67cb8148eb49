/*
 * Resolves a download request into a target file name and stream URLs, then downloads those
 * streams to the processing file's target path while reporting progress. FillProcessingData either
 * lets a detected video provider parse the fetched watch page or treats the request URL as a
 * direct file link. Execute runs that step first, lets the BeforeExecute hook cancel, then
 * downloads and copies sizes, errors and per-stream results back into the DownloadData.
 */
using TORMENEX.Common;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;
using TORMENEX.VideoDownloader.WEB.Abstract;
using TORMENEX.VideoDownloader.WEB.Model.Core;
using System;
using System.Linq;

namespace TORMENEX.VideoDownloader.WEB
{

    public class DownloaderProvider : ProcessingProvider<DownloadData>
    {
        public DownloaderProvider()
        {
        }

        public override void FillProcessingData(ProcessingFile processingFile, DownloadData downloadData)
        {
            // A null result means no video provider recognizes the URL, so the else branch
            // downloads it as a plain file.
            VideoProvider videoProvider = VideoProvider.DetectVideoProvider(downloadData.Url);
            if (null != videoProvider)
            {
                using (Downloader downloader = new Downloader())
                {
                    DownloadedResult downloadedResult = downloader.DownloadAsString(downloadData.Cookies, new Uri(downloadData.Url), downloadData.CancellationTokenSource.Token);
                    // A null download result becomes an empty page, so the provider is always
                    // handed a string.
                    string watchPage = null == downloadedResult ? string.Empty : downloadedResult.Result;

                    videoProvider.FillDownloadDataFromWatchPage(processingFile, downloadData, watchPage, downloadData.CancellationTokenSource.Token);
                }
            }
            else
            {
                downloadData.DownloadUrl.FullStreamUrl = downloadData.Url;

                int fileNameIndex = downloadData.DownloadUrl.FullStreamUrl.LastIndexOf('/') + 1;
                // A URL ending in a slash makes the index equal the length, leaving no name to
                // take.
                if (fileNameIndex >= downloadData.DownloadUrl.FullStreamUrl.Length)
                {
                    throw new Exception("wrong file name for downloading");
                }

                string fileName = downloadData.DownloadUrl.FullStreamUrl.Substring(fileNameIndex);
                processingFile.TargetFileName = Utils.NormalizeFileName(fileName, "");
            }
        }

        internal void InternalExecute(ProcessingFile processingFile, DownloadData downloadData)
        {
            this.Execute(processingFile, downloadData);
        }

        protected override void Execute(ProcessingFile processingFile, DownloadData downloadData)
        {
            FillProcessingData(processingFile, downloadData);

            // Filling comes first so the hook sees the resolved target name; a false answer marks
            // the item for removal instead of downloading.
            if (null != this.BeforeExecute && !this.BeforeExecute(processingFile))
            {
                downloadData.ShouldRemove = true;
                downloadData.Error = "Aborted";
                return;
            }

            using (Downloader downloader = new Downloader())
            {
                downloader.ProgressOfDownloading = (downloadedBytes, totalBytes) =>
                {
                    downloadData.ProcessedSize = downloadedBytes;
                    downloadData.Size = totalBytes;
                };

                string targetFile = processingFile.GetTargetFile();

                // A full stream URL means one combined file; otherwise video and audio are fetched
                // as two URIs.
                Uri[] uris = !string.IsNullOrEmpty(downloadData.DownloadUrl.FullStreamUrl)
                    ? new Uri[] { new Uri(downloadData.DownloadUrl.FullStreamUrl) }
                    : new Uri[] { new Uri(downloadData.DownloadUrl.VideoStreamUrl), new Uri(downloadData.DownloadUrl.AudioStreamUrl) };

                DownloadedResult[] downloadedResults = downloader.DownloadAsFile(downloadData.Cookies, uris, targetFile, downloadData.CancellationTokenSource.Token);
                if (null != downloadedResults)
                {
                    downloadData.ProcessedSize = downloader.DownloadedSize;
                    // On cancellation Size keeps the last total reported by progress, so the
                    // partial ProcessedSize is shown against it.
                    if (!downloadData.CancellationTokenSource.Token.IsCancellationRequested)
                    {
                        downloadData.Size = downloader.DownloadedSize;
                    }

                    // Only non-empty errors are joined, one per line; with none, Error becomes an
                    // empty string.
                    downloadData.Error = string.Join("\r\n", downloadedResults
                                                        .Where(dr => !string.IsNullOrEmpty(dr.Error))
                                                        .Select(dr => dr.Error));

                    downloadData.DownloadedResults.Clear();
                    downloadData.DownloadedResults.AddRange(downloadedResults);
                }
            }
        }
    }
}
