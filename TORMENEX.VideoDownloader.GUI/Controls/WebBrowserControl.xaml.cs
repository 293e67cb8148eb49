/*
 * Builds the search screen's list and ribbon and ties the thumbnail column to the shared
 * ImageSizeViewModel. Setup runs in a fixed order: the constructor builds the columns, then
 * AddControlsToRibbon creates the buttons, and only after that can AssignCommands give them
 * commands. Width changes in the size model reach ImageSize_WidthChanged. View mode switches are
 * written back to the DataContext's CustomSettings.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using TORMENEX.GUI;
using TORMENEX.GUI.Controls;
using TORMENEX.GUI.Controls.Interfaces;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.GUI.Controls.Templates;

namespace TORMENEX.VideoDownloader.GUI.Controls
{
    /// <summary>
    /// The video search screen over the YouTube view model (the DataContext): the search text with
    /// its hints, the channel and the filters on the left; the results in grid or tile mode, the
    /// pager and the loading progress on the right. Its ribbon buttons get their commands from
    /// AssignCommands.
    /// </summary>
    public partial class WebBrowserControl
    {
        /// <summary>
        /// These button fields are set only by AddControlsToRibbon and stay null until it runs.
        /// AssignCommands uses them directly, while filter_FilterConfirmKeyPressed checks btnSearch
        /// for null.
        /// </summary>
        private IRibbonButton btnSearch;
        private IRibbonButton btnClear;
        private IRibbonButton btnBrowse;
        private IRibbonButton btnDownload;
        /// <summary>
        /// Kept so ImageSize_WidthChanged can resize this exact column.
        /// </summary>
        private IListViewColumn thumbnailColumn;

        public event ListViewItemDoubleClickedHandler ListViewItemDoubleClicked;

        public WebBrowserControl()
        {
            InitializeComponent();

            this.lblSearch.Text = Localizator.CreateString("Search");
            ControlsHelper.SetIconsForFilterableControl(this.lvWatches);
            IListView listView = this.lvWatches;
            // The thumbnail column goes first; creating it subscribes ImageSize_WidthChanged to
            // the shared size model.
            this.thumbnailColumn = CreateThumbnailColumn(listView, this.ImageSize_WidthChanged);
            listView.Columns.Add(this.thumbnailColumn);
            listView.Columns.Add(listView.CreateColumn(Localizator.CreateString("Title"), 300d, 150d, 600d, GUIUtils.CreateDataTemplateForListViewItemData(typeof(ListViewItemTitleTemplate), null)));
            listView.Columns.Add(listView.CreateColumn(Localizator.CreateString("Duration"), 70d, 70d, 70d, GUIUtils.CreateDataTemplateForListViewItemData(typeof(ListViewItemDurationTemplate), null)));
            listView.TileViewItemDataTemplate = GUIUtils.CreateDataTemplateForTileViewItemData(typeof(YoutubeWatchTileViewItemTemplate), false, null);
            // Runs only after every column and the tile template are in place.
            listView.CreateColumns();
            // Applies the current width by hand, since WidthChanged only reports later changes.
            this.ImageSize_WidthChanged(ImageSizeViewModel.Instance.Width);
        }

        /// <summary>
        /// A column of video thumbnails (the items' ScreenShot and Duration), as wide and high as
        /// ImageSizeViewModel says; widthChanged runs on each change of that width.
        /// </summary>
        public static IListViewColumn CreateThumbnailColumn(IListView listView, Action<int> widthChanged)
        {
            ImageSizeViewModel size = ImageSizeViewModel.Instance;
            // Each call adds one more handler to the shared model's event.
            size.WidthChanged += widthChanged;
            // The same value is passed for all three sizes, so a width of 120 gives 120, 120, 120.
            // Each cell's height is bound to the model's Height.
            return listView.CreateColumn(Localizator.CreateConstantString(string.Empty), size.Width, size.Width, size.Width,
                GUIUtils.CreateDataTemplateForListViewItemData(typeof(VideoThumbnailControl),
                    factory => factory.SetBinding(HeightProperty, new Binding("Height") { Source = size })));
        }

        public void AddControlsToRibbon(IRibbon ribbon)
        {
            IRibbonGroup searchGroup = ribbon.CreateGroup("rgSearch");
            this.btnSearch = ribbon.CreateButton("btnSearch", Localizator.CreateStringAndImage("Search"), null);
            searchGroup.AddRibbonItem(this.btnSearch);
            this.btnClear = ribbon.CreateButton("btnClear", Localizator.CreateStringAndImage("Clear"), null);
            searchGroup.AddRibbonItem(this.btnClear);
            this.btnBrowse = ribbon.CreateButton("btnBrowse", Localizator.CreateStringAndImage("Browse"), null);
            searchGroup.AddRibbonItem(this.btnBrowse);
            this.btnDownload = ribbon.CreateButton("btnDownload", Localizator.CreateStringAndImage("Download"), null);
            // The list's SelectedItems collection itself is the command parameter.
            this.btnDownload.CommandParameter = this.lvWatches.SelectedItems;
            searchGroup.AddRibbonItem(this.btnDownload);
            ribbon.AddGroup(searchGroup);

            IRibbonGroup viewsGroup = ribbon.CreateGroup("rgViews");
            IRibbonDropDownButton btnViews = ribbon.CreateDropDownButton("btnViews", Localizator.CreateStringAndImage("Views"));
            // Both radio buttons share the group name "YoutubeTileGridView"; grid view starts
            // checked.
            btnViews.AddRibbonItem(ribbon.CreateRadioButton("rbTileView", Localizator.CreateString("TileView"), "YoutubeTileGridView", (s, e) => this.SetMode(ListViewMode.TileView)));
            IRibbonRadioButton rbGridView = ribbon.CreateRadioButton("rbGridView", Localizator.CreateString("GridView"), "YoutubeTileGridView", (s, e) => this.SetMode(ListViewMode.GridView));
            rbGridView.IsChecked = true;
            btnViews.AddRibbonItem(rbGridView);
            viewsGroup.AddRibbonItem(btnViews);
            ribbon.AddGroup(viewsGroup);
        }

        /// <summary>
        /// Must run after AddControlsToRibbon; before that the button fields are null and these
        /// assignments throw.
        /// </summary>
        public void AssignCommands(ICommand browseCommand, ICommand downloadCommand, ICommand clearCommand, ICommand searchCommand)
        {
            this.btnBrowse.Command = browseCommand;
            this.btnDownload.Command = downloadCommand;
            this.btnClear.Command = clearCommand;
            this.btnSearch.Command = searchCommand;
        }

        /// <summary>
        /// DataContext is reached through dynamic, so at runtime it must expose CustomSettings with
        /// a settable ShowTiles, or the runtime binder throws.
        /// </summary>
        private void SetMode(ListViewMode mode)
        {
            this.lvWatches.Mode = mode;
            ((dynamic)this.DataContext).CustomSettings.ShowTiles = mode == ListViewMode.TileView;
        }

        private void ImageSize_WidthChanged(int newWidth)
        {
            this.lvWatches.SetFixedColumnWidth(this.thumbnailColumn, newWidth);
            // Tile sizes are read from the model rather than derived from newWidth.
            this.lvWatches.TileView.ItemWidth = ImageSizeViewModel.Instance.TileWidth;
            this.lvWatches.TileView.ItemHeight = ImageSizeViewModel.Instance.TileHeight;
        }

        /// <summary>
        /// Enter in the search text, the channel or a filter runs the search.
        /// </summary>
        private void filter_FilterConfirmKeyPressed(BaseControl sender, Key key, string filter)
        {
            // The null checks mean Enter does nothing before the ribbon is built or while the
            // command refuses to run.
            ICommand searchCommand = this.btnSearch == null ? null : this.btnSearch.Command;
            if (searchCommand != null && searchCommand.CanExecute(null))
            {
                searchCommand.Execute(null);
            }
        }

        private void lvWatches_FilterChanged(BaseControl sender, string filter)
        {
            // Filtering applies only when the items are a ViewModelCollection; any other source
            // ignores the text.
            var watches = this.lvWatches.ItemsSource as ViewModelCollection;
            if (watches != null)
            {
                watches.Filter = filter;
            }
        }

        private void lvWatches_ListViewItemDoubleClicked(ListViewItem listViewItem)
        {
            if (this.ListViewItemDoubleClicked != null)
            {
                this.ListViewItemDoubleClicked(listViewItem);
            }
        }
    }
}
