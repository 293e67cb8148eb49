/*
 * Builds the markup, then titles the remove button via Localizator.CreateStringAndImage.
 */
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public partial class ListViewItemStatusTemplate
    {
        public ListViewItemStatusTemplate()
        {
            InitializeComponent();

            this.btnRemove.Title = Localizator.CreateStringAndImage("Remove");
        }
    }
}
