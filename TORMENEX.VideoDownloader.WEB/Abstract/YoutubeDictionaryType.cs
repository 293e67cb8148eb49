/*
 * Kinds of media dictionary: filter lists and sort lists.
 */
namespace TORMENEX.VideoDownloader.WEB.Abstract
{
    public enum YoutubeDictionaryType
    {
        Filter,
        Sort
    }
}
