/*
 * Gives the history settings panel its localized captions: for recent URLs, folders and search
 * keywords, a save checkbox and a clear button each get their title from a Localizator key once,
 * at construction.
 */
using System.Windows.Controls;
using TORMENEX.GUI;
using TORMENEX.GUI.Controls;

namespace TORMENEX.VideoDownloader.GUI.Controls.Settings
{
    public partial class SettingsHistoryControl : UserControl
    {
        #region Properties
        #endregion

        #region Constructors
        /// <summary>
        /// Each history kind pairs a save checkbox with a button that clears that stored list.
        /// </summary>
        public SettingsHistoryControl()
        {
            // This call has to come first because it builds the checkboxes and buttons from the
            // markup; setting Title before it would hit unassigned fields.
            InitializeComponent();

            this.chbSaveRecentURLs.Title = Localizator.CreateString("SaveRecentURLs");
            this.btnClearRecentURLs.Title = Localizator.CreateString("ClearRecentURLs");
            this.chbSaveRecentFolders.Title = Localizator.CreateString("SaveRecentFolders");
            this.btnClearRecentFolders.Title = Localizator.CreateString("ClearRecentFolders");
            this.chbSaveRecentSearchKeywords.Title = Localizator.CreateString("SaveRecentSearchKeywords");
            this.btnClearRecentSearchKeywords.Title = Localizator.CreateString("ClearRecentSearchKeywords");
        }
        #endregion
    }
}
