/*
 * Builds the markup, then titles the open-folder and preview buttons via Localizator.CreateImage.
 */
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public partial class BalloonItemTemplate
    {
        public BalloonItemTemplate()
        {
            InitializeComponent();

            // The named buttons are null until InitializeComponent has run, so their titles are
            // set after it.
            this.btnOpenFolder.Title = Localizator.CreateImage("OpenFolder");
            this.btnPreview.Title = Localizator.CreateImage("Preview");
        }
    }
}
