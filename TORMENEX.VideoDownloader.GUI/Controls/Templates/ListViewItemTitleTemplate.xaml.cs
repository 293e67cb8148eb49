/*
 * Builds the markup, then titles the browse, download and preview buttons via
 * Localizator.CreateImage, each keyed by resource name.
 */
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public partial class ListViewItemTitleTemplate
    {
        public ListViewItemTitleTemplate()
        {
            InitializeComponent();

            this.btnBrowse.Title = Localizator.CreateImage("Browse");
            this.btnDownload.Title = Localizator.CreateImage("Download");
            this.btnPreview.Title = Localizator.CreateImage("Preview");
        }
    }
}
