/*
 * Gives the audio preset settings panel its localized captions: once the XAML content is built,
 * each caption is filled from Localizator by a fixed key. Nothing shown here changes the captions
 * later, and the control has no other logic.
 */
using System.Windows.Controls;
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.MediaPreset
{
    /// <summary>
    /// Interaction UserControl "AudioPresetSettingsControl"
    /// </summary>
    public partial class AudioPresetSettingsControl : UserControl
    {
        #region Инициализация

        /// <summary>
        /// Конструктор
        /// </summary>
        public AudioPresetSettingsControl()
        {
            // This call must come first because it creates the named elements assigned below,
            // which are null until it runs.
            InitializeComponent();
            lblFormatCodec.Text = Localizator.CreateString("FormatCodec");
            lblChannels.Text = Localizator.CreateString("Channels");
            lblSampleRate.Text = Localizator.CreateString("SampleRate");
            lblBitRate.Text = Localizator.CreateString("BitRate");
            chbUseSameAudioQualityAsSource.Title = Localizator.CreateString("UseSameAudioQualityAsSource");
        }
        #endregion
    }
}
