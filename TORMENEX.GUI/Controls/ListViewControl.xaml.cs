/*
 * Filterable list control that shows its items either as a grid of columns or as wrapped tiles.
 * Columns are declared as IListViewColumn objects, and CreateColumns turns them into a GridView
 * that is kept in a field, so switching Mode back from TileView restores it; setting View directly
 * replaces that saved grid. Enter in the filter box and double-clicks on rows are raised again as
 * this control's own events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// A list in grid or tile mode under a filter box. Grid columns come from Columns through
    /// CreateColumns, or from a View set in markup.
    /// </summary>
    public partial class ListViewControl : FilterableControl, IListView
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ListViewControl));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(ListViewControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public event FilterKeyPressedHandler FilterConfirmKeyPressed;
        public event ListViewItemDoubleClickedHandler ListViewItemDoubleClicked;

        public ListViewControl()
        {
            InitializeComponent();
            FilterBox = filterBox;
            Columns = new List<IListViewColumn>();
            TileView = new TileView();
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// The live selection, so a command parameter holding it sees later selections.
        /// </summary>
        public IList SelectedItems
        {
            get { return innerListView.SelectedItems; }
        }

        public ViewBase View
        {
            get { return innerListView.View; }
            // The view is also stored as the grid view, so a later switch back to GridView mode
            // restores this view rather than one built by CreateColumns.
            set { innerListView.View = gridView = value; }
        }

        public TileView TileView { get; private set; }

        public List<IListViewColumn> Columns { get; private set; }

        public DataTemplate TileViewItemDataTemplate
        {
            set
            {
                tileViewItemDataTemplate = value;
                // In grid mode, the template is only stored, and is applied when Mode next becomes
                // TileView.
                if (mode == ListViewMode.TileView)
                    innerListView.ItemTemplate = value;
            }
        }

        public ListViewMode Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                if (value == ListViewMode.TileView)
                {
                    innerListView.View = TileView;
                    innerListView.ItemsPanel = TileView.CreateItemsPanel();
                    innerListView.ItemTemplate = tileViewItemDataTemplate;
                    // With horizontal scrolling disabled, the wrap panel has to wrap at the view's
                    // width instead of growing into one long row.
                    ScrollViewer.SetHorizontalScrollBarVisibility(innerListView, ScrollBarVisibility.Disabled);
                }
                else
                {
                    // If neither View nor CreateColumns has set a grid yet, this sets View to
                    // null, which gives the plain list look.
                    innerListView.View = gridView;
                    innerListView.ClearValue(ItemsControl.ItemsPanelProperty);
                    innerListView.ClearValue(ItemsControl.ItemTemplateProperty);
                    innerListView.ClearValue(ScrollViewer.HorizontalScrollBarVisibilityProperty);
                }
            }
        }

        public IListViewColumn CreateColumn(Localizator.Object title, string path, double width, double minWidth, double maxWidth)
        {
            return new ListViewColumn { Title = title, DisplayMemberPath = path, Width = width, MinWidth = minWidth, MaxWidth = maxWidth };
        }

        public IListViewColumn CreateColumn(Localizator.Object title, double width, double minWidth, double maxWidth, DataTemplate dataTemplate)
        {
            // With DisplayMemberPath left null, CreateColumns uses this template for the cells.
            return new ListViewColumn { Title = title, Width = width, MinWidth = minWidth, MaxWidth = maxWidth, Template = dataTemplate };
        }

        /// <summary>
        /// Builds the grid view from Columns; a column dragged beyond its limits is put back within them.
        /// </summary>
        public void CreateColumns()
        {
            // A new GridView is built on each call, so calling again after changing Columns
            // replaces every column.
            var view = new GridView();
            foreach (var column in Columns)
            {
                var gridColumn = new GridViewColumn { Width = column.Width, CellTemplate = column.Template };
                if (column.DisplayMemberPath != null)
                    gridColumn.DisplayMemberBinding = new Binding(column.DisplayMemberPath);
                SetHeader(gridColumn, column.Title);
                ((INotifyPropertyChanged)gridColumn).PropertyChanged += (s, e) =>
                {
                    // Dragging a column changes ActualWidth, which GridViewColumn reports through
                    // INotifyPropertyChanged. With limits 50 to 200, a drag to 230 sets Width to
                    // 200 and a drag to 30 sets it to 50. Widths already in range are left alone,
                    // so the reset does not trigger itself again.
                    if (e.PropertyName == "ActualWidth" && (gridColumn.ActualWidth < column.MinWidth || gridColumn.ActualWidth > column.MaxWidth))
                        gridColumn.Width = Math.Max(column.MinWidth, Math.Min(column.MaxWidth, gridColumn.ActualWidth));
                };
                view.Columns.Add(gridColumn);
            }
            gridView = view;
            if (mode == ListViewMode.GridView)
                innerListView.View = view;
        }

        public void SetFixedColumnWidth(IListViewColumn column, int newWidth)
        {
            // The resize handler reads these limits from the column object each time, so setting
            // all three pins the column: with newWidth 120, any drag snaps back to 120.
            column.Width = column.MinWidth = column.MaxWidth = newWidth;
            var view = gridView as GridView;
            int index = Columns.IndexOf(column);
            // The grid column is found by its position in Columns, which lines up only while the
            // grid was built by CreateColumns from this same list; otherwise only the column
            // object changes.
            if (view != null && index >= 0 && index < view.Columns.Count)
                view.Columns[index].Width = newWidth;
        }

        public void SetHeader(GridViewColumn column, Localizator.Object title)
        {
            var header = new TextBlock();
            Localizator.Localizate(header, TextBlock.TextProperty, title);
            column.Header = header;
        }

        private void filterBox_FilterConfirmKeyPressed(BaseControl sender, Key key, string filter)
        {
            if (FilterConfirmKeyPressed != null)
                FilterConfirmKeyPressed(this, key, filter);
        }

        private void innerListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // ContainerFromElement walks up from the clicked element to its ListViewItem. Clicks
            // on headers, scroll bars or empty space give null and are ignored.
            var item = ItemsControl.ContainerFromElement(innerListView, e.OriginalSource as DependencyObject) as ListViewItem;
            if (item != null && ListViewItemDoubleClicked != null)
                ListViewItemDoubleClicked(item);
        }

        private ListViewMode mode;
        private ViewBase gridView;
        private DataTemplate tileViewItemDataTemplate;
    }
}
