/*
 * Holds only the grid or tile switch; setting ShowTiles raises no change notification.
 */
using TORMENEX.GUI.Abstract;

namespace TORMENEX.VideoDownloader.ViewModels.Youtube
{
    public class YoutubeSettingsViewModel : ViewModel, IGridTileViewSwitcher
    {
        private bool showTiles;

        public bool ShowTiles
        {
            get { return showTiles; }
            set { showTiles = value; }
        }
    }
}
