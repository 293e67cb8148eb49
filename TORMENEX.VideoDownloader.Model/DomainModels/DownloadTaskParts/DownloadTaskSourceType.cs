/*
 * Lists the kinds of input a download task can take, from single URLs to playlists, user lists,
 * files and search phrases.
 */
namespace TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts
{
    public enum DownloadTaskSourceType
    {
        URL = 0,
        DirectFileURL = 1,
        BatchURLs = 2,
        PlaylistID = 3,
        UserIDUploads = 4,
        UserIDFavorites = 5,
        QuickAdd = 6,
        Unknown = 7,
        File = 8,
        YTBSearchPhrase = 9
    }

}
