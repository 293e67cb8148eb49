/*
 * Cell template for the Size column; the constructor only loads its markup.
 */
namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public partial class ListViewItemSizeTemplate
    {
        public ListViewItemSizeTemplate()
        {
            InitializeComponent();
        }
    }
}
