using System.IO;
using System.Threading;
using TORMENEX.Media.Model;

namespace TORMENEX.VideoDownloader.WEB.Model.Merger
{
    /// <summary>
    /// Puts downloaded streams, a video and an audio stream, into one file with ffmpeg, copying
    /// them as they are; the parts are removed once the file is made.
    /// </summary>
    internal class MediaStreamMerger : FFMpegRunner
    {
        private readonly string[] sourceFiles;
        private readonly string targetFile;

        public MediaStreamMerger(string ffmpegDirectory, string[] sourceFiles, string targetFile, CancellationToken token)
            : base(ffmpegDirectory, token)
        {
            this.sourceFiles = sourceFiles;
            this.targetFile = targetFile;
        }

        public void Merge()
        {
            Run(sourceFiles, "-c copy -y", targetFile);

            foreach (string sourceFile in sourceFiles)
            {
                File.Delete(sourceFile);
            }
        }
    }
}
