/*
 * Tile for a watch-page item, whose browse, download and preview buttons get localized images
 * only, with no text.
 */
using System.Windows;
using System.Windows.Controls;
using TORMENEX.Common;
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public partial class YoutubeWatchTileViewItemTemplate : UserControl
    {
        public YoutubeWatchTileViewItemTemplate()
        {
            this.InitializeComponent();

            this.btnBrowse.Title = Localizator.CreateImage("Browse");
            this.btnDownload.Title = Localizator.CreateImage("Download");
            this.btnPreview.Title = Localizator.CreateImage("Preview");
        }
    }
}
