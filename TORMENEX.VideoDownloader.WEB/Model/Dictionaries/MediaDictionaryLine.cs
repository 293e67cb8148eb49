namespace TORMENEX.VideoDownloader.WEB.Model.Dictionaries
{
    /// <summary>
    /// One "code;description" line of a dictionary resource.
    /// </summary>
    public class MediaDictionaryLine
    {
        public string Code { get; private set; }
        public string Description { get; private set; }

        public MediaDictionaryLine(string code, string description)
        {
            Code = code;
            Description = description;
        }
    }
}
