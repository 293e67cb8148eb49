using System.Windows.Controls;
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Settings
{
    public partial class SettingsAboutControl : UserControl
    {
        #region Constructors
        /// <summary>
        /// Product name, version and licence text of the About view model, with the buttons that
        /// load a licence file and purchase a licence.
        /// </summary>
        public SettingsAboutControl()
        {
            InitializeComponent();

            this.lblVersion.Text = Localizator.CreateString("Version");
            this.btnLoadLicense.Title = Localizator.CreateString("LoadLicenseFromFile");
            this.btnPurchaseLicense.Title = Localizator.CreateString("PurchaseLicense");
        }
        #endregion
    }
}
