/*
 * Tile for one download item, giving its buttons localized captions: browse shows only an image,
 * while open folder, preview, start, stop and remove show text with an image.
 */
using System.Windows;
using System.Windows.Controls;
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public partial class DownloadItemTileViewItemTemplate : UserControl
    {
        public DownloadItemTileViewItemTemplate()
        {
            // Titles are assigned after loading the markup, as the buttons exist only then.
            this.InitializeComponent();
            
			this.btnBrowse.Title    = Localizator.CreateImage("Browse");
			this.btnOpenFolder.Title = Localizator.CreateStringAndImage("OpenFolder");
            this.btnPreview.Title   = Localizator.CreateStringAndImage("Preview");
            this.btnStart.Title     = Localizator.CreateStringAndImage("Start");
            this.btnStop.Title      = Localizator.CreateStringAndImage("Stop");
            this.btnRemove.Title    = Localizator.CreateStringAndImage("Remove");
        }
    }
}
