/*
 * Merges a download's source files into the processing file's target file and mirrors the merger's
 * progress into the MergeData. Execute builds the merger from the working directory, sources,
 * target and cancellation token, subscribes to progress, then runs Merge.
 */
using mergerMediaStream = TORMENEX.VideoDownloader.WEB.Model.Merger;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;
using TORMENEX.VideoDownloader.WEB.Abstract;
using TORMENEX.VideoDownloader.WEB.Model.Core;
using TORMENEX.Model.DomainModels.Common;
using System.Linq;
using TORMENEX.Common;
using System.IO;

namespace TORMENEX.VideoDownloader.WEB
{
    public class MergerProvider : ProcessingProvider<MergeData>
    {
        /// <summary>
        /// Captured once when the provider is constructed, so later changes to the process working
        /// directory do not reach the merger.
        /// </summary>
        private string currentDirectory = Directory.GetCurrentDirectory();

        public MergerProvider()
        {
        }

        internal void InternalExecute(ProcessingFile processingFile, MergeData mergeData)
        {
            this.Execute(processingFile, mergeData);
        }

        protected override void Execute(ProcessingFile processingFile, MergeData mergeData)
        {
            using (var mediaStreamMerger = new TORMENEX.VideoDownloader.WEB.Model.Merger.MediaStreamMerger(currentDirectory
                                , mergeData.SourceFiles.ToArray()
                                , processingFile.GetTargetFile()
                                , mergeData.CancellationTokenSource.Token))
            {
                mediaStreamMerger.OnProgress += (merger) =>
                {
                    // While merging, Size is only the merger's estimate and can differ from the
                    // final output size.
                    mergeData.Size = (mediaStreamMerger.GetEstimatedSize());
                    mergeData.ProcessedSize = (mediaStreamMerger.ProcessedSize);
                };

                try
                {
                    mediaStreamMerger.Merge();
                    // After a completed merge both sizes equal the processed size, so the item
                    // ends at exactly full progress.
                    mergeData.Size = (mediaStreamMerger.ProcessedSize);
                    mergeData.ProcessedSize = (mediaStreamMerger.ProcessedSize);
                }
                catch
                {
                    throw;
                }
            }
        }
    }
}
