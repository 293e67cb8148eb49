/*
 * Builds the markup, then titles the open-folder and preview buttons via
 * Localizator.CreateStringAndImage.
 */
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public partial class ListViewItemFileNameTemplate
    {
        public ListViewItemFileNameTemplate()
        {
            InitializeComponent();

            // These titles use CreateStringAndImage, where the balloon template uses CreateImage
            // for the same keys.
            this.btnOpenFolder.Title = Localizator.CreateStringAndImage("OpenFolder");
            this.btnPreview.Title = Localizator.CreateStringAndImage("Preview");
        }
    }
}
