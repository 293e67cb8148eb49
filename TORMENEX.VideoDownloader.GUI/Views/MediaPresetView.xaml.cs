/*
 * Shows a media preset editor: a localized name field, plus video and audio settings controls that
 * sit in separate group boxes. The view model set on the view is also handed to both settings
 * controls, so all three bind to one model.
 */
using TORMENEX.GUI;
using TORMENEX.GUI.Abstract;
using TORMENEX.VideoDownloader.GUI.Controls.MediaPreset;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TORMENEX.VideoDownloader.GUI.Views
{
    public partial class MediaPresetView : UserControl, IView
    {
        private VideoPresetSettingsControl videoPresetSettingsControl = new VideoPresetSettingsControl();
        private AudioPresetSettingsControl audioPresetSettingsControl = new AudioPresetSettingsControl();

        public MediaPresetView()
        {
            InitializeComponent();

            this.lblName.Text = Localizator.CreateString("Name");

            this.gbVideoSettings.Title = Localizator.CreateString("VideoSettings");
            this.gbAudioSettings.Title = Localizator.CreateString("AudioSettings");
            // The two settings controls are created along with the view and added only here.
            // Changing the view model does not rebuild them.
            this.gbVideoSettings.AddChildControl(this.videoPresetSettingsControl);
            this.gbAudioSettings.AddChildControl(this.audioPresetSettingsControl);
        }

        public IViewModel ViewModel
        {
            get { return this.DataContext as IViewModel; }
            set
            {
                this.DataContext = value;
                this.videoPresetSettingsControl.DataContext = value;
                this.audioPresetSettingsControl.DataContext = value;
            }
        }

        public void FocusName()
        {
            Keyboard.Focus(this.edtName);
        }
    }
}
