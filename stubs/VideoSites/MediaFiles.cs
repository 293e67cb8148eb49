// Part of the stand-in for the video sites (see Program.cs): the media it serves, made by ffmpeg.
using System;
using System.Diagnostics;
using System.IO;

namespace VideoSites
{
    /// <summary>
    /// The streams, files and pictures the sites serve, made by ffmpeg from its test sources:
    /// "full-H.mp4" holds video H lines high with sound, "video-H.mp4" video only, "audio.m4a"
    /// sound only, "clip.mp4" a larger file for direct downloads, "thumb.jpg" a thumbnail.
    /// </summary>
    internal static class MediaFiles
    {
        private const string Picture = "-f lavfi -i testsrc2=size={0}x{1}:rate=10:duration=2 ";
        private const string Sound = "-f lavfi -i sine=frequency=440:duration=2 ";
        private const string H264 = "-c:v libx264 -preset ultrafast -pix_fmt yuv420p ";

        private static readonly string[][] files =
        {
            new[] { "full-240.mp4", Video(240) + Sound + H264 + "-c:a aac -shortest" },
            new[] { "full-360.mp4", Video(360) + Sound + H264 + "-c:a aac -shortest" },
            new[] { "full-480.mp4", Video(480) + Sound + H264 + "-c:a aac -shortest" },
            new[] { "full-720.mp4", Video(720) + Sound + H264 + "-c:a aac -shortest" },
            new[] { "full-1080.mp4", Video(1080) + Sound + H264 + "-c:a aac -shortest" },
            new[] { "video-240.mp4", Video(240) + H264 },
            new[] { "video-480.mp4", Video(480) + H264 },
            new[] { "video-1080.mp4", Video(1080) + H264 },
            new[] { "audio.m4a", Sound + "-c:a aac" },
            new[] { "clip.mp4", "-f lavfi -i testsrc2=size=640x360:rate=25:duration=4 -c:v libx264 -preset ultrafast -qp 0 -pix_fmt yuv420p" },
            new[] { "thumb.jpg", "-f lavfi -i testsrc2=size=320x180 -frames:v 1" }
        };

        /// <summary>
        /// The test picture, 16:9 and the given number of lines high.
        /// </summary>
        private static string Video(int height)
        {
            return string.Format(Picture, height * 16 / 9 / 2 * 2, height);
        }

        public static void Make(string folder)
        {
            Directory.CreateDirectory(folder);
            foreach (string[] file in files)
            {
                var startInfo = new ProcessStartInfo("ffmpeg", string.Format("-v error -y {0} \"{1}\"", file[1], Path.Combine(folder, file[0])))
                {
                    UseShellExecute = false,
                    RedirectStandardError = true
                };
                using (Process ffmpeg = Process.Start(startInfo))
                {
                    string error = ffmpeg.StandardError.ReadToEnd();
                    ffmpeg.WaitForExit();
                    if (ffmpeg.ExitCode != 0)
                    {
                        throw new InvalidOperationException("ffmpeg could not make " + file[0] + ": " + error);
                    }
                }
            }
        }
    }
}
