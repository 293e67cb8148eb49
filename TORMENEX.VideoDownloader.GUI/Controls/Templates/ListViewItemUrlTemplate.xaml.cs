using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public partial class ListViewItemUrlTemplate
    {
        public ListViewItemUrlTemplate()
        {
            InitializeComponent();

            // Icon-only, as on the tile, so the link keeps the column's width.
            this.btnBrowse.Title = Localizator.CreateImage("Browse");
        }
    }
}
