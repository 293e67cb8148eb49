/*
 * Builds the integration settings panel, giving localized captions to the three browser extension
 * switches and to the label about needing administrator rights.
 */
using System.Windows.Controls;
using TORMENEX.GUI;
using TORMENEX.GUI.Controls;

namespace TORMENEX.VideoDownloader.GUI.Controls.Settings
{
    public partial class SettingsIntegrationControl : UserControl
    {
        #region Properties
        #endregion

        #region Constructors
        public SettingsIntegrationControl()
        {
            InitializeComponent();

            // These switches take their caption through Title, while the plain label below uses
            // Text.
            this.chbEnableInternetExplorerExtension.Title = Localizator.CreateString("EnableInternetExplorerExtension");
            this.chbEnableFirefoxExtension.Title = Localizator.CreateString("EnableFirefoxExtension");
            this.chbEnableChromeExtension.Title = Localizator.CreateString("EnableChromeExtension");
            this.lblRequiredAdminRights.Text = Localizator.CreateString("RequiredAdminRights");
        }
        #endregion
    }
}
