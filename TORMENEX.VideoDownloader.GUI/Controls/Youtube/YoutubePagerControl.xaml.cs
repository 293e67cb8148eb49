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

            // The page list and the chosen page are the view model's Pages and ActivePage.
            this.lblPager.Text = Localizator.CreateString("Pager");
        }
    }
}
