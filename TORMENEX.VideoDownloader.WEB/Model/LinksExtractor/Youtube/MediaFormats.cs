/*
 * Enumerations for adaptive stream kind and for audio and video formats.
 */
namespace TORMENEX.VideoDownloader.WEB.Model.LinksExtractor.Youtube
{
    public enum AdaptiveKind { None, Audio, Video }

    enum AudioFormat { Mp3, Aac, Vorbis, Unknown }

    enum VideoFormat { Flash, Mobile, Mp4, WebM, Unknown }
}
