using TORMENEX.VideoDownloader.WEB.Abstract;

namespace TORMENEX.VideoDownloader.WEB.Model.Dictionaries
{
    /// <summary>
    /// Interface languages of the site; the codes are its "hl" values, such as "en" or "ru".
    /// </summary>
    public class YoutubeLanguages : MediaDictionary
    {
        public override void Load()
        {
            ReadDictionaryFromResources("YoutubeLanguages.txt");
        }
    }
}
