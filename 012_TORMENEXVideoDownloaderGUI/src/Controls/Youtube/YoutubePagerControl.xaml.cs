using TORMENEX.GUI;
using TORMENEX.GUI.Controls;

namespace TORMENEX.VideoDownloader.GUI.Controls.Youtube
{
    public partial class YoutubePagerControl
    {
        public YoutubePagerControl()
        {
            // The label field exists only after InitializeComponent has loaded the XAML.
            InitializeComponent();

            // The pager only shows a fixed localized caption; no paging state is kept here.
            this.lblPager.Text = Localizator.CreateString("Pager");
        }
    }
}
