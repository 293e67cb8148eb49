/*
 * Builds the media formats and presets panel: a filterable formats tree beside a filterable
 * presets list, with localized button and column captions. Filter text typed into either control
 * is pushed into its bound view-model collection, and Enter or a double-click on a preset runs the
 * edit button's command. A size handler keeps the left pane from growing past half the control's
 * width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORMENEX.Common;
using TORMENEX.GUI;
using TORMENEX.GUI.Controls;
using TORMENEX.GUI.Controls.Interfaces;
using TORMENEX.GUI.ViewModels;

namespace TORMENEX.VideoDownloader.GUI.Controls.Settings
{
    public partial class SettingsMediaFormatsAndPresetsControl : UserControl
    {
        #region Constructors
        public SettingsMediaFormatsAndPresetsControl()
        {
            this.InitializeComponent();

            this.lblFormats.Text = Localizator.CreateString("Formats");
            this.lblPresets.Text = Localizator.CreateString("Presets");
            this.lblSelectAFormatAndYouWillSeePresets.Text = Localizator.CreateString("SelectAFormatAndYouWillSeePresets");
            this.btnAddPreset.Title = Localizator.CreateString("AddPreset");
            this.btnDeletePreset.Title = Localizator.CreateString("DeletePreset");
            this.btnEditPreset.Title = Localizator.CreateString("EditPreset");
            this.btnDefaultPreset.Title = Localizator.CreateString("DefaultPreset");
            this.btnMoveUpPreset.Title = Localizator.CreateString("MoveUpPreset");
            this.btnMoveDownPreset.Title = Localizator.CreateString("MoveDownPreset");
            this.btnResetPreset.Title = Localizator.CreateString("ResetPreset");
            this.btnResetAllPreset.Title = Localizator.CreateString("ResetAllPreset");

            // Assumes the presets list uses a GridView with at least two columns: name first,
            // settings second.
            GridViewColumnCollection columns = (this.lvPresets.View as System.Windows.Controls.GridView).Columns;
            this.lvPresets.SetHeader(columns[0], Localizator.CreateString("MediaPresetName"));
            this.lvPresets.SetHeader(columns[1], Localizator.CreateString("MediaPresetSettings"));
            ControlsHelper.SetIconsForFilterableControl(this.tvFormats);
            ControlsHelper.SetIconsForFilterableControl(this.lvPresets);

            // Runs on every resize; for example at an ActualWidth of 800 the first grid column may
            // grow to at most 400.
            this.SizeChanged += (s, e) => 
            {
                double maxSizeForLeftContentOfGrid = this.ActualWidth / 2;
                this.splitterGrid.ColumnDefinitions[0].MaxWidth = maxSizeForLeftContentOfGrid;
            };
        }
        #endregion

        #region Event Handlers
        private void tvFormats_FilterChanged(BaseControl sender, string filter)
        {
            // Only a ViewModelCollection can take the filter; any other or missing source leaves
            // the tree unfiltered.
            var formats = this.tvFormats.ItemsSource as ViewModelCollection;
            if (formats != null)
            {
                formats.Filter = filter;
            }
        }

        private void lvPresets_FilterChanged(BaseControl sender, string filter)
        {
            var presets = this.lvPresets.ItemsSource as ViewModelCollection;
            if (presets != null)
            {
                presets.Filter = filter;
            }
        }
        #endregion

        private void lvPresets_KeyDown(object sender, KeyEventArgs e)
		{
            // Enter acts as the edit button, using the same command and parameter the button
            // would.
            if (e.Key == Key.Return)
            {
                this.btnEditPreset.Command.Execute(this.btnEditPreset.CommandParameter);
            }
		}

        private void lvPresets_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Marking the routed event handled stops it from bubbling further up after the edit
            // runs.
            e.Handled = true;
            this.btnEditPreset.Command.Execute(this.btnEditPreset.CommandParameter);
        }
    }
}
