/*
 * Lists selectable video qualities, and each member's numeric value equals the number in its name.
 */
namespace TORMENEX.VideoDownloader.Model.DomainModels.Common
{
    public enum VideoQuality
    {
        p144 = 144,
        p240 = 240,
        p360 = 360,
        p480 = 480,
        p720 = 720,
        p1080 = 1080,
        p1440 = 1440,
        p2160 = 2160
    }
}
