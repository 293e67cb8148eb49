/*
 * Cell template for the Quality column; the constructor only loads its markup.
 */
namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public partial class ListViewItemQualityTemplate
    {
        public ListViewItemQualityTemplate()
        {
            InitializeComponent();
        }
    }
}
