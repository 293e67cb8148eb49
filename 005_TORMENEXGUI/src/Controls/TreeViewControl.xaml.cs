using System.Collections;
using System.Windows;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// A tree under a filter box; an item's Children are its branches, its Description the caption.
    /// </summary>
    public partial class TreeViewControl : BaseControl, IFilterable
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(TreeViewControl));

        public event FilterChangedHandler FilterChanged;

        public TreeViewControl()
        {
            InitializeComponent();
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public Localizator.Object SearchFilterTitle
        {
            get { return filterBox.SearchFilterTitle; }
            set { filterBox.SearchFilterTitle = value; }
        }

        public Localizator.Object SearchFilterCancelTitle
        {
            get { return filterBox.SearchFilterCancelTitle; }
            set { filterBox.SearchFilterCancelTitle = value; }
        }

        public IEnumerable FilterItemsSource
        {
            get { return filterBox.FilterItemsSource; }
            set { filterBox.FilterItemsSource = value; }
        }

        public bool? IsEmptyFilter
        {
            get { return filterBox.IsEmptyFilter; }
            set { filterBox.IsEmptyFilter = value; }
        }

        private void filterBox_FilterChanged(BaseControl sender, string filter)
        {
            if (FilterChanged != null)
                FilterChanged(this, filter);
        }
    }
}
