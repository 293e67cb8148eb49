/*
 * Builds the general settings panel and fills its labels and radio buttons with localized text for
 * default video quality, the choice when a download's file already exists, and the default save
 * folder.
 */
using System.Windows.Controls;
using TORMENEX.GUI;
using TORMENEX.GUI.Controls;

namespace TORMENEX.VideoDownloader.GUI.Controls.Settings
{
    public partial class SettingsGeneralControl : UserControl
    {
        #region Properties
        #endregion

        #region Constructors
        public SettingsGeneralControl()
        {
            this.InitializeComponent();

            // Captions are set only after InitializeComponent, since the named elements exist once
            // the markup is loaded.
            this.lblDefaultVideoQuality.Text = Localizator.CreateString("DefaultVideoQuality");
            this.lblIfFileAlreadyExists.Text = Localizator.CreateString("IfFileAlreadyExists");
            this.rbPromptMe.Text = Localizator.CreateString("PromptMe");
            this.rbAllwaysGenerateNewName.Text = Localizator.CreateString("AllwaysGenerateNewName");
            this.rbAllwaysOverwriteExistingFile.Text = Localizator.CreateString("AllwaysOverwriteExistingFile");
            this.lblDefaultFolderToSaveDownloads.Text = Localizator.CreateString("DefaultFolderToSaveDownloads");
        }
        #endregion
    }
}
