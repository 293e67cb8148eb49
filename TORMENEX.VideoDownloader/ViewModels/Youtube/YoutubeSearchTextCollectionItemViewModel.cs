using TORMENEX.GUI.ViewModels;

namespace TORMENEX.VideoDownloader.ViewModels.Youtube
{
    /// <summary>
    /// A fixed entry of a search box's list, whose text is both its value and what it shows; the
    /// parameterless one is the empty entry.
    /// </summary>
    public class YoutubeSearchTextCollectionItemViewModel : ViewModelCollectionItem
    {
        public YoutubeSearchTextCollectionItemViewModel()
            : this(string.Empty)
        {
        }

        public YoutubeSearchTextCollectionItemViewModel(string text)
        {
            Value = text;
            Description = text;
        }
    }
}
