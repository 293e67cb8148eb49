/*
 * Gives the update settings panel its localized captions, a chb Title and a lbl Text, both filled
 * from Localizator by key once the XAML content exists.
 */
using System.Windows.Controls;
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Settings
{
    /// <summary>
    /// Interaction UserControl "SettingsUpdateControl"
    /// </summary>
    public partial class SettingsUpdateControl : UserControl
    {
        #region Инициализация

        /// <summary>
        /// Конструктор
        /// </summary>
        public SettingsUpdateControl()
        {
            // This call creates the two named elements that are set below.
            InitializeComponent();
            chbCheckForUpdatesAutomatically.Title = Localizator.CreateString("CheckForUpdatesAutomatically");
            lblCheckEvery.Text = Localizator.CreateString("CheckEvery");
        }
        #endregion
    }
}
