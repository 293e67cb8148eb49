/*
 * Gives the search settings panel its localized captions: one lbl prompt and three rb choices,
 * each filled from Localizator by a fixed key after the XAML content is built.
 */
using System.Windows.Controls;
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Settings
{
    /// <summary>
    /// Interaction UserControl "SettingsSearchControl"
    /// </summary>
    public partial class SettingsSearchControl : UserControl
    {
        #region Инициализация

        /// <summary>
        /// Конструктор
        /// </summary>
        public SettingsSearchControl()
        {
            // This call must come before the assignments, because they use the elements it
            // creates.
            InitializeComponent();
            lblDoubleClickSearchResultItemTo.Text = Localizator.CreateString("DoubleClickSearchResultItemTo");
            rbOpenOriginalWebPage.Text = Localizator.CreateString("OpenOriginalWebPage");
            rbDownloadVideo.Text = Localizator.CreateString("DownloadVideo");
            rbPlayVideoOnline.Text = Localizator.CreateString("PlayVideoOnline");
        }
        #endregion
    }
}
