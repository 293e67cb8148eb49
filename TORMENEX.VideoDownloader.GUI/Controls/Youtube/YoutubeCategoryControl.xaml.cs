/*
 * Labels the channel field and raises the channel box's confirm-key presses again as this
 * control's own FilterConfirmKeyPressed.
 */
using System.Windows.Input;
using TORMENEX.GUI;
using TORMENEX.GUI.Controls;

namespace TORMENEX.VideoDownloader.GUI.Controls.Youtube
{
    public partial class YoutubeCategoryControl
    {
        public YoutubeCategoryControl()
        {
            InitializeComponent();

            this.lblChannel.Text = Localizator.CreateString("Channel");
        }

        private void yfcChannel_FilterConfirmKeyPressed(BaseControl sender, Key key, string filter)
        {
            // Skips raising when nothing is subscribed, and passes this control in place of the
            // inner box as sender.
            if (this.FilterConfirmKeyPressed != null) this.FilterConfirmKeyPressed(this, key, filter);
        }

        public event FilterKeyPressedHandler FilterConfirmKeyPressed;
    }
}
