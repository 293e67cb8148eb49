/*
 * Maps a stream's itag number to a fixed description of its format and builds a link from it.
 * Create looks the itag up in a static table. A hit copies that row's resolution, extension,
 * adaptive kind, codecs and audio bitrate onto a new link, together with the stream's URL and
 * title. An unknown itag yields null, so the caller can skip that stream.
 */
using System.Collections.Generic;
using TORMENEX.VideoDownloader.WEB.Abstract;

namespace TORMENEX.VideoDownloader.WEB.Model.LinksExtractor.Youtube
{
    /// <summary>
    /// One stream of a watch page. Its itag tells the format: a full stream (video with sound), or
    /// an adaptive stream holding only video or only audio.
    /// </summary>
    internal class YoutubeLink : VideoLink
    {
        /// <summary>
        /// One row of the format table. A full-stream row sets every field, a video-only row has
        /// AudioFormat.Unknown and bitrate 0, and an audio-only row has VideoFormat.Unknown and
        /// resolution 0.
        /// </summary>
        private class StreamFormat
        {
            public AdaptiveKind AdaptiveKind;
            public VideoFormat VideoFormat;
            public AudioFormat AudioFormat;
            /// <summary>
            /// Becomes the link's Resolution, which the quality choice compares; it is 0 for
            /// audio-only rows.
            /// </summary>
            public int Resolution;
            /// <summary>
            /// Is 0 for video-only rows; the extractor picks the AAC audio-only row with the
            /// highest value here.
            /// </summary>
            public int AudioBitrate;
            /// <summary>
            /// Includes the leading dot and is copied as is into the link's FileExtension.
            /// </summary>
            public string Extension;

            public StreamFormat(AdaptiveKind adaptiveKind, VideoFormat videoFormat, int resolution, AudioFormat audioFormat, int audioBitrate, string extension)
            {
                AdaptiveKind = adaptiveKind;
                VideoFormat = videoFormat;
                Resolution = resolution;
                AudioFormat = audioFormat;
                AudioBitrate = audioBitrate;
                Extension = extension;
            }
        }

        /// <summary>
        /// Keyed by itag, with AdaptiveKind splitting the rows into full streams (None), video-only
        /// (Video) and audio-only (Audio). An itag missing here makes Create return null, so its
        /// streams are dropped. For example, itag 22 gives a 720 mp4 link with 192 AAC audio, and
        /// itag 140 gives an .m4a AAC audio link at 128.
        /// </summary>
        private static readonly Dictionary<int, StreamFormat> formats = new Dictionary<int, StreamFormat>
        {
            { 5, new StreamFormat(AdaptiveKind.None, VideoFormat.Flash, 240, AudioFormat.Mp3, 64, ".flv") },
            { 6, new StreamFormat(AdaptiveKind.None, VideoFormat.Flash, 270, AudioFormat.Mp3, 64, ".flv") },
            { 13, new StreamFormat(AdaptiveKind.None, VideoFormat.Mobile, 144, AudioFormat.Aac, 24, ".3gp") },
            { 17, new StreamFormat(AdaptiveKind.None, VideoFormat.Mobile, 144, AudioFormat.Aac, 24, ".3gp") },
            { 18, new StreamFormat(AdaptiveKind.None, VideoFormat.Mp4, 360, AudioFormat.Aac, 96, ".mp4") },
            { 22, new StreamFormat(AdaptiveKind.None, VideoFormat.Mp4, 720, AudioFormat.Aac, 192, ".mp4") },
            { 34, new StreamFormat(AdaptiveKind.None, VideoFormat.Flash, 360, AudioFormat.Aac, 128, ".flv") },
            { 35, new StreamFormat(AdaptiveKind.None, VideoFormat.Flash, 480, AudioFormat.Aac, 128, ".flv") },
            { 36, new StreamFormat(AdaptiveKind.None, VideoFormat.Mobile, 240, AudioFormat.Aac, 38, ".3gp") },
            { 37, new StreamFormat(AdaptiveKind.None, VideoFormat.Mp4, 1080, AudioFormat.Aac, 192, ".mp4") },
            { 38, new StreamFormat(AdaptiveKind.None, VideoFormat.Mp4, 3072, AudioFormat.Aac, 192, ".mp4") },
            { 43, new StreamFormat(AdaptiveKind.None, VideoFormat.WebM, 360, AudioFormat.Vorbis, 128, ".webm") },
            { 44, new StreamFormat(AdaptiveKind.None, VideoFormat.WebM, 480, AudioFormat.Vorbis, 128, ".webm") },
            { 45, new StreamFormat(AdaptiveKind.None, VideoFormat.WebM, 720, AudioFormat.Vorbis, 192, ".webm") },
            { 46, new StreamFormat(AdaptiveKind.None, VideoFormat.WebM, 1080, AudioFormat.Vorbis, 192, ".webm") },
            { 160, new StreamFormat(AdaptiveKind.Video, VideoFormat.Mp4, 144, AudioFormat.Unknown, 0, ".mp4") },
            { 133, new StreamFormat(AdaptiveKind.Video, VideoFormat.Mp4, 240, AudioFormat.Unknown, 0, ".mp4") },
            { 134, new StreamFormat(AdaptiveKind.Video, VideoFormat.Mp4, 360, AudioFormat.Unknown, 0, ".mp4") },
            { 135, new StreamFormat(AdaptiveKind.Video, VideoFormat.Mp4, 480, AudioFormat.Unknown, 0, ".mp4") },
            { 136, new StreamFormat(AdaptiveKind.Video, VideoFormat.Mp4, 720, AudioFormat.Unknown, 0, ".mp4") },
            { 137, new StreamFormat(AdaptiveKind.Video, VideoFormat.Mp4, 1080, AudioFormat.Unknown, 0, ".mp4") },
            { 264, new StreamFormat(AdaptiveKind.Video, VideoFormat.Mp4, 1440, AudioFormat.Unknown, 0, ".mp4") },
            { 266, new StreamFormat(AdaptiveKind.Video, VideoFormat.Mp4, 2160, AudioFormat.Unknown, 0, ".mp4") },
            { 242, new StreamFormat(AdaptiveKind.Video, VideoFormat.WebM, 240, AudioFormat.Unknown, 0, ".webm") },
            { 243, new StreamFormat(AdaptiveKind.Video, VideoFormat.WebM, 360, AudioFormat.Unknown, 0, ".webm") },
            { 244, new StreamFormat(AdaptiveKind.Video, VideoFormat.WebM, 480, AudioFormat.Unknown, 0, ".webm") },
            { 247, new StreamFormat(AdaptiveKind.Video, VideoFormat.WebM, 720, AudioFormat.Unknown, 0, ".webm") },
            { 248, new StreamFormat(AdaptiveKind.Video, VideoFormat.WebM, 1080, AudioFormat.Unknown, 0, ".webm") },
            { 139, new StreamFormat(AdaptiveKind.Audio, VideoFormat.Unknown, 0, AudioFormat.Aac, 48, ".m4a") },
            { 140, new StreamFormat(AdaptiveKind.Audio, VideoFormat.Unknown, 0, AudioFormat.Aac, 128, ".m4a") },
            { 141, new StreamFormat(AdaptiveKind.Audio, VideoFormat.Unknown, 0, AudioFormat.Aac, 256, ".m4a") },
            { 171, new StreamFormat(AdaptiveKind.Audio, VideoFormat.Unknown, 0, AudioFormat.Vorbis, 128, ".webm") },
            { 172, new StreamFormat(AdaptiveKind.Audio, VideoFormat.Unknown, 0, AudioFormat.Vorbis, 192, ".webm") }
        };

        /// <summary>
        /// Tells whether the link is a full stream or only its video or audio half, which decides
        /// whether the extractor pairs it with an audio link.
        /// </summary>
        public AdaptiveKind AdaptiveKind { get; private set; }
        public VideoFormat VideoFormat { get; private set; }
        public AudioFormat AudioFormat { get; private set; }
        public int AudioBitrate { get; private set; }

        /// <summary>
        /// Private so that links are made only through Create, which ensures a row of the table
        /// exists for the itag.
        /// </summary>
        private YoutubeLink(string url, StreamFormat format, string title)
        {
            // The base-class members get the stream URL and the row's values, and the title is
            // stored unchanged as FullName.
            OriginalUri = url;
            FullName = title;
            Resolution = format.Resolution;
            FileExtension = format.Extension;
            AdaptiveKind = format.AdaptiveKind;
            VideoFormat = format.VideoFormat;
            AudioFormat = format.AudioFormat;
            AudioBitrate = format.AudioBitrate;
        }

        /// <summary>
        /// Null for an itag of unknown format.
        /// </summary>
        public static YoutubeLink Create(int itag, string url, string title)
        {
            StreamFormat format;
            // TryGetValue gives no exception for an unknown itag, and format is used only when the
            // lookup succeeds.
            return formats.TryGetValue(itag, out format) ? new YoutubeLink(url, format, title) : null;
        }
    }
}
