using System.Collections;
using System.Windows;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// A tree under a filter box; an item's Children are its branches, its Description the caption.
    /// </summary>
    public partial class TreeViewControl : FilterableControl
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(TreeViewControl));

        public TreeViewControl()
        {
            InitializeComponent();
            FilterBox = filterBox;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
    }
}
