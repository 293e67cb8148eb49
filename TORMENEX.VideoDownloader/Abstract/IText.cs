namespace TORMENEX.VideoDownloader.Abstract
{
    /// <summary>
    /// A view model that holds a text, such as a search box.
    /// </summary>
    public interface IText
    {
        string Text { get; }
    }
}
