using System.Collections;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Root of the controls under a filter box: the filter members and FilterChanged are the box's.
    /// </summary>
    public class FilterableControl : BaseControl, IFilterable
    {
        public event FilterChangedHandler FilterChanged;

        public Localizator.Object SearchFilterTitle
        {
            get { return FilterBox.SearchFilterTitle; }
            set { FilterBox.SearchFilterTitle = value; }
        }

        public Localizator.Object SearchFilterCancelTitle
        {
            get { return FilterBox.SearchFilterCancelTitle; }
            set { FilterBox.SearchFilterCancelTitle = value; }
        }

        public IEnumerable FilterItemsSource
        {
            get { return FilterBox.FilterItemsSource; }
            set { FilterBox.FilterItemsSource = value; }
        }

        public bool? IsEmptyFilter
        {
            get { return FilterBox.IsEmptyFilter; }
            set { FilterBox.IsEmptyFilter = value; }
        }

        /// <summary>
        /// The subclass's filter box, set once its markup is loaded.
        /// </summary>
        protected ComboBoxFilterControl FilterBox { get; set; }

        protected void filterBox_FilterChanged(BaseControl sender, string filter)
        {
            if (FilterChanged != null)
                FilterChanged(this, filter);
        }
    }
}
