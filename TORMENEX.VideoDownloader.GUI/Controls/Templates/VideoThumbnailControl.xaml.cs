using System.Windows.Controls;

namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    /// <summary>
    /// A video's screenshot with its duration in the lower right corner; the item is the DataContext.
    /// </summary>
    public partial class VideoThumbnailControl : UserControl
    {
        public VideoThumbnailControl()
        {
            InitializeComponent();
        }
    }
}
