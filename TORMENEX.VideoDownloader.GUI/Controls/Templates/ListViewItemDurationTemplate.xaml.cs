/*
 * Cell template for the Duration column; the constructor only loads its markup.
 */
namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public partial class ListViewItemDurationTemplate
    {
        public ListViewItemDurationTemplate()
        {
            InitializeComponent();
        }
    }
}
