/*
 * Gives the network settings panel its localized captions, each looked up in Localizator by a
 * fixed key after the XAML content is built. The lbl and rb elements get Text, and
 * btnTestInternetConnection gets Title.
 */
using System.Windows.Controls;
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Settings
{
    /// <summary>
    /// Interaction UserControl "SettingsNetworkControl"
    /// </summary>
    public partial class SettingsNetworkControl : UserControl
    {
        #region Инициализация

        /// <summary>
        /// Конструктор
        /// </summary>
        public SettingsNetworkControl()
        {
            // This call creates every named element used below, so it has to come before them.
            InitializeComponent();
            lblHowToConnectToInternet.Text = Localizator.CreateString("HowToConnectToInternet");
            rbDirectInternetConnection.Text = Localizator.CreateString("DirectInternetConnection");
            rbManualProxyConfiguration.Text = Localizator.CreateString("ManualProxyConfiguration");
            lblProxy.Text = Localizator.CreateString("Proxy");
            lblPort.Text = Localizator.CreateString("Port");
            lblProxyUser.Text = Localizator.CreateString("ProxyUser");
            lblProxyPassword.Text = Localizator.CreateString("ProxyPassword");
            btnTestInternetConnection.Title = Localizator.CreateString("TestInternetConnection");
            lblMaximumNumberOfSimultaneousDownloads.Text = Localizator.CreateString("MaximumNumberOfSimultaneousDownloads");
            // The range is only caption text: this constructor does not check or limit the
            // download count.
            lblMaximumNumberOfSimultaneousDownloadsRange.Text = Localizator.CreateString("MaximumNumberOfSimultaneousDownloadsRange");
        }
        #endregion
    }
}
