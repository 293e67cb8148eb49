/*
 * Describes resolved media streams: separate audio and video stream URLs with their extensions,
 * audio bitrate and video resolution, or one full stream URL. Each new instance gets a fresh GUID
 * string as its ID.
 */
using System;

namespace TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts
{
    public class MediaUrl
    {
        public String ID { get; set; }
        public Int32 AudioBitrate { get; set; }
        public Int32 VideoResolution { get; set; }
        public String AudioFileExtension { get; set; }
        public String VideoFileExtension { get; set; }
        public String AudioStreamUrl { get; set; }
        public String VideoStreamUrl { get; set; }
        public String FullStreamUrl { get; set; }

        public MediaUrl()
        {
            this.ID = Guid.NewGuid().ToString();
        }
    }
}
