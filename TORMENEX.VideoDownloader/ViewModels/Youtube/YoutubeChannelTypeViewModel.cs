/*
 * Holds a display name for a channel type; the id argument is accepted but not stored.
 */
using TORMENEX.GUI.Abstract;
using TORMENEX.Model;

namespace TORMENEX.VideoDownloader.ViewModels.Youtube
{
    public class YoutubeChannelTypeViewModel : ViewModel
    {
        private string name;

        public YoutubeChannelTypeViewModel(string id, string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
