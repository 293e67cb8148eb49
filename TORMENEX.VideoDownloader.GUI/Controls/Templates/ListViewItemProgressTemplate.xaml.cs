using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public partial class ListViewItemProgressTemplate
    {
        public ListViewItemProgressTemplate()
        {
            InitializeComponent();

            // Start and Stop both sit in the row at once; this constructor sets no visibility
            // between them: the markup shows each while the item's CanStart or CanStop is set.
            this.btnStart.Title = Localizator.CreateStringAndImage("Start");
            this.btnStop.Title = Localizator.CreateStringAndImage("Stop");
        }
    }
}
