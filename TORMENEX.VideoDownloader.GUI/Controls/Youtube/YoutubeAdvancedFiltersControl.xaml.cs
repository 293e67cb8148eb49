/*
 * Gives the advanced YouTube filter labels localized text and wires up the country and language
 * filter boxes. Typing in either box hands that box and its text to
 * ControlsHelper.ApplyFilterToComboBoxAsViewModelFilter. A confirm key pressed in either box is
 * raised again as this control's own FilterConfirmKeyPressed, so a host subscribes once for both
 * boxes.
 */
using System.Windows.Input;
using TORMENEX.GUI;
using TORMENEX.GUI.Controls;

namespace TORMENEX.VideoDownloader.GUI.Controls.Youtube
{
    public partial class YoutubeAdvancedFiltersControl
    {
        public YoutubeAdvancedFiltersControl()
        {
            InitializeComponent();

            this.lblCountry.Text = Localizator.CreateString("FilterCountry");
            this.lblLanguage.Text = Localizator.CreateString("FilterLanguage");
            this.lblUploadDate.Text = Localizator.CreateString("FilterUploadDate");
            this.lblDuration.Text = Localizator.CreateString("FilterDuration");
            this.lblFeatures.Text = Localizator.CreateString("FilterFeatures");
            this.lblSortBy.Text = Localizator.CreateString("FilterSortBy");
        }

        /// <summary>
        /// The sender argument is ignored and the field is passed, so this handler only ever
        /// filters yfcCountry.
        /// </summary>
        private void yfcCountry_FilterChanged(BaseControl sender, string filter)
        {
            ControlsHelper.ApplyFilterToComboBoxAsViewModelFilter(this.yfcCountry, filter);
        }

        private void yfcLanguage_FilterChanged(BaseControl sender, string filter)
        {
            ControlsHelper.ApplyFilterToComboBoxAsViewModelFilter(this.yfcLanguage, filter);
        }

        private void yfcLanguage_FilterConfirmKeyPressed(BaseControl sender, Key key, string filter)
        {
            // The null check skips raising when nothing is subscribed. This control replaces the
            // inner box as sender, and the key and filter pass through unchanged.
            if (this.FilterConfirmKeyPressed != null) this.FilterConfirmKeyPressed(this, key, filter);
        }

        private void yfcCountry_FilterConfirmKeyPressed(BaseControl sender, Key key, string filter)
        {
            if (this.FilterConfirmKeyPressed != null) this.FilterConfirmKeyPressed(this, key, filter);
        }

        /// <summary>
        /// Raised by both confirm handlers above, so subscribers cannot tell from the sender which
        /// box fired it.
        /// </summary>
        public event FilterKeyPressedHandler FilterConfirmKeyPressed;
    }
}
