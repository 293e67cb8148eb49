using TORMENEX.VideoDownloader.WEB.Abstract;

namespace TORMENEX.VideoDownloader.WEB.Model.Dictionaries
{
    /// <summary>
    /// Countries of the site's content; the codes are its "gl" values, such as "US" or "RU".
    /// </summary>
    public class YoutubeCountries : MediaDictionary
    {
        public override void Load()
        {
            ReadDictionaryFromResources("YoutubeCountries.txt");
        }
    }
}
