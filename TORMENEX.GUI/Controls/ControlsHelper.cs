using TORMENEX.GUI.Controls.Interfaces;
using TORMENEX.GUI.ViewModels;

namespace TORMENEX.GUI.Controls
{
    public static class ControlsHelper
    {
        /// <summary>
        /// Gives the filter box the "Search" and "Cancel" images.
        /// </summary>
        public static void SetIconsForFilterableControl(IFilterable control)
        {
            control.SearchFilterTitle = Localizator.CreateImage("Search");
            control.SearchFilterCancelTitle = Localizator.CreateImage("Cancel");
        }

        /// <summary>
        /// Filters the combo box's own list by the typed text when that list is a ViewModelCollection.
        /// </summary>
        public static void ApplyFilterToComboBoxAsViewModelFilter(ComboBoxFilterControl comboBox, string filter)
        {
            var collection = comboBox.ItemsSource as ViewModelCollection;
            if (collection != null)
                collection.Filter = filter;
        }
    }
}
