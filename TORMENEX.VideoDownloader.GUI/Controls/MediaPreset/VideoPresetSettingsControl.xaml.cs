/*
 * Gives the video preset settings panel its localized captions, each filled from Localizator by a
 * fixed key once the XAML content exists. The control has no logic beyond setting these texts.
 */
using System.Windows.Controls;
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.MediaPreset
{
    /// <summary>
    /// Interaction UserControl "VideoPresetSettingsControl"
    /// </summary>
    public partial class VideoPresetSettingsControl : UserControl
    {
        #region Инициализация

        /// <summary>
        /// Конструктор
        /// </summary>
        public VideoPresetSettingsControl()
        {
            // This call builds the XAML tree and sets the named fields, so the assignments below
            // would throw NullReferenceException if they were moved above it.
            InitializeComponent();
            lblFormatCodec.Text = Localizator.CreateString("FormatCodec");
            lblPresetFile.Text = Localizator.CreateString("PresetFile");
            lblWidthHeight.Text = Localizator.CreateString("WidthHeight");
            lblFrameRate.Text = Localizator.CreateString("FrameRate");
            lblBitRate.Text = Localizator.CreateString("BitRate");
            // The two chb elements take their caption through Title, while the lbl elements use
            // Text.
            chbUseSameVideoQualityAsSource.Title = Localizator.CreateString("UseSameVideoQualityAsSource");
            chbUseForWeb.Title = Localizator.CreateString("UseForWeb");
        }
        #endregion
    }
}
