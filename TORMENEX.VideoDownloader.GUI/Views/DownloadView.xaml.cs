/*
 * Shows the list of downloads and builds the download ribbon around one view model. The
 * constructor fills the list columns and tile size. Assigning ViewModel sets the DataContext,
 * pulls the view model's commands by member name at runtime, creates every ribbon group and
 * restores grid or tile mode from CustomSettings.ShowTiles. Filter typing and the confirm key both
 * run FilterCommand, and a double-click runs OpenCommand. The radio buttons write the mode back to
 * CustomSettings, and the thumbnail column and image size slider share ImageSizeViewModel with the
 * search screen.
 */
#pragma warning disable 1591

namespace TORMENEX.VideoDownloader.GUI.Views {
    
    
    /// <summary>
    /// DownloadView
    /// </summary>
    public partial class DownloadView : System.Windows.Controls.UserControl, TORMENEX.GUI.Abstract.IView {
        
        /// <summary>
        /// Registered as dependency properties with no metadata, so they default to null until
        /// ViewModel is set; the handlers check for that.
        /// </summary>
        public static readonly System.Windows.DependencyProperty FilterCommandProperty = System.Windows.DependencyProperty.Register("FilterCommand", typeof(System.Windows.Input.ICommand), typeof(DownloadView));
        
        public static readonly System.Windows.DependencyProperty OpenCommandProperty = System.Windows.DependencyProperty.Register("OpenCommand", typeof(System.Windows.Input.ICommand), typeof(DownloadView));
        
        public System.Windows.Input.ICommand FilterCommand {
            get {
                return ((System.Windows.Input.ICommand)(this.GetValue(FilterCommandProperty)));
            }
            set {
                this.SetValue(FilterCommandProperty, value);
            }
        }
        
        public System.Windows.Input.ICommand OpenCommand {
            get {
                return ((System.Windows.Input.ICommand)(this.GetValue(OpenCommandProperty)));
            }
            set {
                this.SetValue(OpenCommandProperty, value);
            }
        }
        
        /// <summary>
        /// Backing field for ViewModel; the setter keeps it equal to the DataContext.
        /// </summary>
        private TORMENEX.GUI.Abstract.IViewModel viewModel;
        
        /// <summary>
        /// Each assignment calls FillRibbon, which creates and adds new ribbon groups every time.
        /// </summary>
        public TORMENEX.GUI.Abstract.IViewModel ViewModel {
            get {
                return this.viewModel;
            }
            set {
                this.viewModel = value;
                // DataContext is set first because the option check boxes bind to paths on it, and
                // the mode check below reads it.
                this.DataContext = value;
                // Filtering reloads stored downloads: the view model's LoadStoredDownloadsCommand
                // becomes FilterCommand.
                this.FilterCommand = ((System.Windows.Input.ICommand)(((dynamic)(value)).LoadStoredDownloadsCommand));
                // A double-click reuses DownloadUrlCommand, the same command the Url button gets.
                this.OpenCommand = ((System.Windows.Input.ICommand)(((dynamic)(value)).DownloadUrlCommand));
                // Every command is looked up by member name through dynamic, so a view model
                // lacking any of them makes the runtime binder throw. The four strings are
                // property paths, relative to the DataContext, for the option check boxes.
                this.FillRibbon(((dynamic)(value)).DownloadUrlCommand, ((dynamic)(value)).DownloadPlaylistCommand, ((dynamic)(value)).DownloadUserUploadsCommand, ((dynamic)(value)).DownloadUserFavoritesCommand, ((dynamic)(value)).DownloadBatchCommand, ((dynamic)(value)).DownloadDirectCommand, ((dynamic)(value)).DownloadQuickAddCommand, ((dynamic)(value)).DownloadControlStartCommand, ((dynamic)(value)).DownloadControlStartAllCommand, ((dynamic)(value)).DownloadControlStopCommand, ((dynamic)(value)).DownloadControlStopAllCommand, ((dynamic)(value)).DownloadControlRemoveCommand, ((dynamic)(value)).DownloadControlRemoveAllCommand, ((dynamic)(value)).DownloadControlRemoveCompletedCommand, ((dynamic)(value)).DownloadControlLoadUrlListCommand, ((dynamic)(value)).DownloadControlSaveUrlListCommand, ((dynamic)(value)).DownloadControlCopyAllToFolderCommand, "Settings.AutoRemoveCompletedItems", "Settings.AutoOpenOutputFolderWhenDone", "Settings.AutoCloseThisWindowWhenDone", "Settings.AutoShutdownThisComputerWhenAllDone");
                // Must follow FillRibbon because rbTileView and rbGridView are created there.
                // CustomSettings must be an IGridTileViewSwitcher, since the as cast gives null
                // otherwise. The list mode is set explicitly as well, so it does not depend on
                // IsChecked raising the click handler.
                if ((((dynamic)(this.DataContext)).CustomSettings as TORMENEX.GUI.Abstract.IGridTileViewSwitcher).ShowTiles) {
                    this.rbTileView.IsChecked = true;
                    this.lvDownloads.Mode = TORMENEX.GUI.Controls.Interfaces.ListViewMode.TileView;
                }
                else {
                    this.rbGridView.IsChecked = true;
                    this.lvDownloads.Mode = TORMENEX.GUI.Controls.Interfaces.ListViewMode.GridView;
                }
            }
        }
        
        /// <summary>
        /// Set by FillLvDownloads; ImageSize_WidthChanged resizes this column.
        /// </summary>
        private TORMENEX.GUI.Controls.Interfaces.IListViewColumn thumbnailColumn {
            get;
            set;
        }
        
        /// <summary>
        /// Created in FillRibbon and null before it; the ViewModel setter checks one of these
        /// buttons to match the stored mode.
        /// </summary>
        private TORMENEX.GUI.Controls.Interfaces.IRibbonRadioButton rbGridView {
            get;
            set;
        }
        
        private TORMENEX.GUI.Controls.Interfaces.IRibbonRadioButton rbTileView {
            get;
            set;
        }
        
        public DownloadView() {
            // Creates lvDownloads and ribbonControl, which everything after it uses.
            this.InitializeComponent();
            this.FillLvDownloads();
            TORMENEX.GUI.Controls.ControlsHelper.SetIconsForFilterableControl(this.lvDownloads);
            // The thumbnail column already takes the current width when created, but tile sizes
            // are set here once because ImageSize_WidthChanged runs only on later width changes.
            this.lvDownloads.TileView.ItemWidth = TORMENEX.GUI.ViewModels.ImageSizeViewModel.Instance.TileWidth;
            this.lvDownloads.TileView.ItemHeight = TORMENEX.GUI.ViewModels.ImageSizeViewModel.Instance.TileHeight;
        }
        
        /// <summary>
        /// The chosen mode is saved in the view model's CustomSettings, which the ViewModel setter
        /// reads to restore it.
        /// </summary>
        private void rbDownloadViewListGridViewClick(object sender, System.EventArgs e) {
            this.lvDownloads.Mode = TORMENEX.GUI.Controls.Interfaces.ListViewMode.GridView;
            ((dynamic)(this.DataContext)).CustomSettings.ShowTiles = false;
        }
        
        /// <summary>
        /// Same as the grid handler, with tile mode and ShowTiles true.
        /// </summary>
        private void rbDownloadViewListTileViewClick(object sender, System.EventArgs e) {
            this.lvDownloads.Mode = TORMENEX.GUI.Controls.Interfaces.ListViewMode.TileView;
            ((dynamic)(this.DataContext)).CustomSettings.ShowTiles = true;
        }
        
        /// <summary>
        /// Subscribed through CreateThumbnailColumn, so it runs on every width change of the shared
        /// model. newWidth sizes the thumbnail column, and tile sizes are read from the model.
        /// </summary>
        private void ImageSize_WidthChanged(int newWidth) {
            this.lvDownloads.SetFixedColumnWidth(this.thumbnailColumn, newWidth);
            this.lvDownloads.TileView.ItemWidth = TORMENEX.GUI.ViewModels.ImageSizeViewModel.Instance.TileWidth;
            this.lvDownloads.TileView.ItemHeight = TORMENEX.GUI.ViewModels.ImageSizeViewModel.Instance.TileHeight;
        }
        
        /// <summary>
        /// Runs FilterCommand with a two-item array of the text and false. A change to "ab" sends
        /// {"ab", false}, and Enter then sends {"ab", true} through the handler below.
        /// </summary>
        private void lvDownloads_FilterChanged(TORMENEX.GUI.Controls.BaseControl sender, string filter) {
            if (this.FilterCommand != null) {
                this.FilterCommand.Execute(new object[] { filter, false });
            }
        }
        
        /// <summary>
        /// Same array shape with true as the second item; the pressed key itself is not passed on.
        /// </summary>
        private void lvDownloads_FilterConfirmKeyPressed(TORMENEX.GUI.Controls.BaseControl sender, System.Windows.Input.Key key, string filter) {
            if (this.FilterCommand != null) {
                this.FilterCommand.Execute(new object[] { filter, true });
            }
        }
        
        /// <summary>
        /// Passes the row's DataContext to OpenCommand; nothing runs before ViewModel is set, since
        /// the command is null then.
        /// </summary>
        private void lvDownloads_ListViewItemDoubleClicked(System.Windows.Controls.ListViewItem listViewItem) {
            if (this.OpenCommand != null) {
                this.OpenCommand.Execute(listViewItem.DataContext);
            }
        }
        
        /// <summary>
        /// Adds the grid columns in display order: thumbnail, Url, FileName, Quality, Duration,
        /// Size, Progress, Status. Url and FileName get 150, 150, 250; every other column repeats
        /// one value three times, for example 80 for Size.
        /// </summary>
        private void FillLvDownloads() {
            TORMENEX.GUI.Controls.Interfaces.IListView listView = this.lvDownloads;
            // Reuses the search screen's thumbnail column factory, which also subscribes
            // ImageSize_WidthChanged to the size model.
            this.thumbnailColumn = TORMENEX.VideoDownloader.GUI.Controls.WebBrowserControl.CreateThumbnailColumn(listView, new System.Action<int>(this.ImageSize_WidthChanged));
            listView.Columns.Add(this.thumbnailColumn);
            listView.Columns.Add(listView.CreateColumn(TORMENEX.GUI.Localizator.CreateString("Url"), 150d, 150d, 250d, TORMENEX.GUI.GUIUtils.CreateDataTemplateForListViewItemData(typeof(TORMENEX.VideoDownloader.GUI.Controls.Templates.ListViewItemUrlTemplate), null)));
            listView.Columns.Add(listView.CreateColumn(TORMENEX.GUI.Localizator.CreateString("FileName"), 150d, 150d, 250d, TORMENEX.GUI.GUIUtils.CreateDataTemplateForListViewItemData(typeof(TORMENEX.VideoDownloader.GUI.Controls.Templates.ListViewItemFileNameTemplate), null)));
            listView.Columns.Add(listView.CreateColumn(TORMENEX.GUI.Localizator.CreateString("Quality"), 50d, 50d, 50d, TORMENEX.GUI.GUIUtils.CreateDataTemplateForListViewItemData(typeof(TORMENEX.VideoDownloader.GUI.Controls.Templates.ListViewItemQualityTemplate), null)));
            listView.Columns.Add(listView.CreateColumn(TORMENEX.GUI.Localizator.CreateString("Duration"), 70d, 70d, 70d, TORMENEX.GUI.GUIUtils.CreateDataTemplateForListViewItemData(typeof(TORMENEX.VideoDownloader.GUI.Controls.Templates.ListViewItemDurationTemplate), null)));
            listView.Columns.Add(listView.CreateColumn(TORMENEX.GUI.Localizator.CreateString("Size"), 80d, 80d, 80d, TORMENEX.GUI.GUIUtils.CreateDataTemplateForListViewItemData(typeof(TORMENEX.VideoDownloader.GUI.Controls.Templates.ListViewItemSizeTemplate), null)));
            listView.Columns.Add(listView.CreateColumn(TORMENEX.GUI.Localizator.CreateString("Progress"), 90d, 90d, 90d, TORMENEX.GUI.GUIUtils.CreateDataTemplateForListViewItemData(typeof(TORMENEX.VideoDownloader.GUI.Controls.Templates.ListViewItemProgressTemplate), null)));
            listView.Columns.Add(listView.CreateColumn(TORMENEX.GUI.Localizator.CreateString("Status"), 100d, 100d, 100d, TORMENEX.GUI.GUIUtils.CreateDataTemplateForListViewItemData(typeof(TORMENEX.VideoDownloader.GUI.Controls.Templates.ListViewItemStatusTemplate), null)));
            // In tile mode each download is drawn with TileViewItemTemplateAdapter instead of the
            // columns.
            listView.TileViewItemDataTemplate = TORMENEX.GUI.GUIUtils.CreateDataTemplateForTileViewItemData(typeof(TORMENEX.VideoDownloader.GUI.Controls.Templates.TileViewItemTemplateAdapter), false, null);
            // Called only after every column has been added.
            listView.CreateColumns();
        }
        
        /// <summary>
        /// Creates three ribbon groups in order: download sources, download control, and options
        /// with view mode and image size. It needs ribbonControl and lvDownloads, so it runs only
        /// after the constructor, and each call adds fresh groups.
        /// </summary>
        private void FillRibbon(System.Windows.Input.ICommand downloadUrlCommand, System.Windows.Input.ICommand downloadPlaylistCommand, System.Windows.Input.ICommand downloadUserUploadsCommand, System.Windows.Input.ICommand downloadUserFavoritesCommand, System.Windows.Input.ICommand downloadBatchCommand, System.Windows.Input.ICommand downloadDirectCommand, System.Windows.Input.ICommand downloadQuickAddCommand, System.Windows.Input.ICommand downloadControlStartCommand, System.Windows.Input.ICommand downloadControlStartAllCommand, System.Windows.Input.ICommand downloadControlStopCommand, System.Windows.Input.ICommand downloadControlStopAllCommand, System.Windows.Input.ICommand downloadControlRemoveCommand, System.Windows.Input.ICommand downloadControlRemoveAllCommand, System.Windows.Input.ICommand downloadControlRemoveCompletedCommand, System.Windows.Input.ICommand downloadControlLoadUrlListCommand, System.Windows.Input.ICommand downloadControlSaveUrlListCommand, System.Windows.Input.ICommand downloadControlCopyAllToFolderCommand, string autoRemoveCompletedItemsPropertyName, string autoOpenOutputFolderWhenDonePropertyName, string autoCloseThisWindowWhenDonePropertyName, string autoShutdownThisComputerWhenAllDonePropertyName) {
            TORMENEX.GUI.Controls.Interfaces.IRibbon ribbon = this.ribbonControl;
            
            TORMENEX.GUI.Controls.Interfaces.IRibbonGroup downloadGroup = ribbon.CreateGroup("rgDownload");
            System.Func<string, string, TORMENEX.GUI.Localizator.Object, TORMENEX.GUI.Controls.Interfaces.SelectorMode, TORMENEX.GUI.Controls.Interfaces.IRibbonButton> createButton = (name, group, title, selectorMode) => ribbon.CreateButton(name, title, null);
            string downloadGroupName = "Download";
            // The six download sources go into one drop-down 120 wide; Quick Add sits beside it as
            // its own 100-wide button.
            TORMENEX.GUI.Controls.Interfaces.IRibbonDropDownButton btnDropDownDownload = ribbon.CreateDropDownButton("btnDropDownDownload", TORMENEX.GUI.Localizator.CreateStringAndImage("Download"));
            btnDropDownDownload.ContentWidth = 120d;
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnDownloadUrl = createButton("btnDownloadUrl", downloadGroupName, TORMENEX.GUI.Localizator.CreateStringAndImage("Url"), TORMENEX.GUI.Controls.Interfaces.SelectorMode.Single);
            btnDownloadUrl.Command = downloadUrlCommand;
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnDownloadPlaylist = createButton("btnDownloadPlaylist", downloadGroupName, TORMENEX.GUI.Localizator.CreateStringAndImage("Playlist"), TORMENEX.GUI.Controls.Interfaces.SelectorMode.Single);
            btnDownloadPlaylist.Command = downloadPlaylistCommand;
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnDownloadUserUploads = createButton("btnDownloadUserUploads", downloadGroupName, TORMENEX.GUI.Localizator.CreateStringAndImage("UsersUploads"), TORMENEX.GUI.Controls.Interfaces.SelectorMode.Single);
            btnDownloadUserUploads.Command = downloadUserUploadsCommand;
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnDownloadUserFavorites = createButton("btnDownloadUserFavorites", downloadGroupName, TORMENEX.GUI.Localizator.CreateStringAndImage("UsersFavorites"), TORMENEX.GUI.Controls.Interfaces.SelectorMode.Single);
            btnDownloadUserFavorites.Command = downloadUserFavoritesCommand;
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnDownloadBatch = createButton("btnDownloadBatch", downloadGroupName, TORMENEX.GUI.Localizator.CreateStringAndImage("Batch"), TORMENEX.GUI.Controls.Interfaces.SelectorMode.Multiple);
            btnDownloadBatch.Command = downloadBatchCommand;
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnDownloadDirect = createButton("btnDownloadDirect", downloadGroupName, TORMENEX.GUI.Localizator.CreateStringAndImage("Direct"), TORMENEX.GUI.Controls.Interfaces.SelectorMode.Single);
            btnDownloadDirect.Command = downloadDirectCommand;
            btnDropDownDownload.AddRibbonItem(btnDownloadUrl);
            btnDropDownDownload.AddRibbonItem(btnDownloadPlaylist);
            btnDropDownDownload.AddRibbonItem(btnDownloadUserUploads);
            btnDropDownDownload.AddRibbonItem(btnDownloadUserFavorites);
            btnDropDownDownload.AddRibbonItem(btnDownloadBatch);
            btnDropDownDownload.AddRibbonItem(btnDownloadDirect);
            downloadGroup.AddRibbonItem(btnDropDownDownload);
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnDownloadQuickAdd = createButton("btnDownloadQuickAdd", downloadGroupName, TORMENEX.GUI.Localizator.CreateStringAndImage("QuickAdd"), TORMENEX.GUI.Controls.Interfaces.SelectorMode.Single);
            btnDownloadQuickAdd.Command = downloadQuickAddCommand;
            btnDownloadQuickAdd.Width = 100d;
            downloadGroup.AddRibbonItem(btnDownloadQuickAdd);
            ribbon.AddGroup(downloadGroup);
            
            // Start, Stop and Remove sit in the group itself; StartAll follows them, and the
            // remaining control actions go into the Advanced drop-down.
            TORMENEX.GUI.Controls.Interfaces.IRibbonGroup downloadControlGroup = ribbon.CreateGroup("rgDownloadControl");
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnStart = ribbon.CreateButton("btnDownloadControlStart", TORMENEX.GUI.Localizator.CreateStringAndImage("Start"), null);
            btnStart.Command = downloadControlStartCommand;
            // Start, Stop and Remove are handed the list's SelectedItems collection as parameter;
            // the other control buttons get none.
            btnStart.CommandParameter = this.lvDownloads.SelectedItems;
            btnStart.Width = 70d;
            downloadControlGroup.AddRibbonItem(btnStart);
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnStop = ribbon.CreateButton("btnDownloadControlStop", TORMENEX.GUI.Localizator.CreateStringAndImage("Stop"), null);
            btnStop.Command = downloadControlStopCommand;
            btnStop.CommandParameter = this.lvDownloads.SelectedItems;
            btnStop.Width = 70d;
            downloadControlGroup.AddRibbonItem(btnStop);
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnStartAll = ribbon.CreateButton("btnDownloadControlStartAll", TORMENEX.GUI.Localizator.CreateStringAndImage("StartAll"), null);
            btnStartAll.Command = downloadControlStartAllCommand;
            btnStartAll.Width = 80d;
            downloadControlGroup.AddRibbonItem(btnStartAll);
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnRemove = ribbon.CreateButton("btnDownloadControlRemove", TORMENEX.GUI.Localizator.CreateStringAndImage("Remove"), null);
            btnRemove.Command = downloadControlRemoveCommand;
            btnRemove.CommandParameter = this.lvDownloads.SelectedItems;
            btnRemove.Width = 80d;
            downloadControlGroup.AddRibbonItem(btnRemove);
            TORMENEX.GUI.Controls.Interfaces.IRibbonDropDownButton btnAdvanced = ribbon.CreateDropDownButton("btnDownloadControlAdvanced", TORMENEX.GUI.Localizator.CreateStringAndImage("Advanced"));
            btnAdvanced.ContentWidth = 120d;
            downloadControlGroup.AddRibbonItem(btnAdvanced);
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnRemoveCompleted = ribbon.CreateButton("btnDownloadControlRemoveCompleted", TORMENEX.GUI.Localizator.CreateStringAndImage("RemoveCompleted"), null);
            btnRemoveCompleted.Command = downloadControlRemoveCompletedCommand;
            btnAdvanced.AddRibbonItem(btnRemoveCompleted);
            // Stop all, remove all, copy to folder and the URL list load and save are reachable
            // only through the Advanced drop-down.
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnStopAll = ribbon.CreateButton("btnDownloadControlStopAllButton", TORMENEX.GUI.Localizator.CreateStringAndImage("StopAll"), null);
            btnStopAll.Command = downloadControlStopAllCommand;
            btnAdvanced.AddRibbonItem(btnStopAll);
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnRemoveAll = ribbon.CreateButton("btnDownloadControlRemoveAllButton", TORMENEX.GUI.Localizator.CreateStringAndImage("RemoveAll"), null);
            btnRemoveAll.Command = downloadControlRemoveAllCommand;
            btnAdvanced.AddRibbonItem(btnRemoveAll);
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnCopyAllToFolder = ribbon.CreateButton("btnDownloadControlCopyAllToFolderButton", TORMENEX.GUI.Localizator.CreateStringAndImage("CopyAllToFolder"), null);
            btnCopyAllToFolder.Command = downloadControlCopyAllToFolderCommand;
            btnAdvanced.AddRibbonItem(btnCopyAllToFolder);
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnLoadUrlList = ribbon.CreateButton("btnDownloadControlLoadUrllistButton", TORMENEX.GUI.Localizator.CreateStringAndImage("LoadUrllist"), null);
            btnLoadUrlList.Command = downloadControlLoadUrlListCommand;
            btnAdvanced.AddRibbonItem(btnLoadUrlList);
            TORMENEX.GUI.Controls.Interfaces.IRibbonButton btnSaveUrlList = ribbon.CreateButton("btnDownloadControlSaveUrllistButton", TORMENEX.GUI.Localizator.CreateStringAndImage("SaveUrllist"), null);
            btnSaveUrlList.Command = downloadControlSaveUrlListCommand;
            btnAdvanced.AddRibbonItem(btnSaveUrlList);
            ribbon.AddGroup(downloadControlGroup);
            
            TORMENEX.GUI.Controls.Interfaces.IRibbonGroup downloadOptionsGroup = ribbon.CreateGroup("rgDownloadOptions");
            TORMENEX.GUI.Controls.Interfaces.IRibbonDropDownButton btnViews = ribbon.CreateDropDownButton("btnViews", TORMENEX.GUI.Localizator.CreateStringAndImage("Views"));
            btnViews.Width = 70d;
            btnViews.ContentWidth = 130d;
            downloadOptionsGroup.AddRibbonItem(btnViews);
            // The radio buttons use the group name "TileGridView", which differs from the search
            // screen's "YoutubeTileGridView". They are stored in properties so the ViewModel
            // setter can check the right one afterwards.
            this.rbTileView = ribbon.CreateRadioButton("rbTileView", TORMENEX.GUI.Localizator.CreateString("TileView"), "TileGridView", new System.EventHandler(this.rbDownloadViewListTileViewClick));
            btnViews.AddRibbonItem(this.rbTileView);
            this.rbGridView = ribbon.CreateRadioButton("rbGridView", TORMENEX.GUI.Localizator.CreateString("GridView"), "TileGridView", new System.EventHandler(this.rbDownloadViewListGridViewClick));
            btnViews.AddRibbonItem(this.rbGridView);
            // Two-way binding on the shared model's Multiplier, so the slider both shows and
            // changes the value seen by every screen using ImageSizeViewModel.
            System.Windows.Data.Binding imageSizeBinding = new System.Windows.Data.Binding("Multiplier");
            imageSizeBinding.Source = TORMENEX.GUI.ViewModels.ImageSizeViewModel.Instance;
            imageSizeBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
            TORMENEX.GUI.Controls.Interfaces.IRibbonSlider rsImageSize = ribbon.CreateRibbonSlider("rsImageSize", TORMENEX.GUI.Localizator.CreateString("ImageSize"), 0.7, 1d, imageSizeBinding, null);
            btnViews.AddRibbonItem(rsImageSize);
            TORMENEX.GUI.Controls.Interfaces.IRibbonDropDownButton btnDownloadOptions = ribbon.CreateDropDownButton("btnDownloadOptions", TORMENEX.GUI.Localizator.CreateStringAndImage("Options"));
            btnDownloadOptions.ContentWidth = 265d;
            // Each option check box binds to one property path from the ViewModel setter, such as
            // Settings.AutoRemoveCompletedItems, resolved against the DataContext set before
            // FillRibbon.
            TORMENEX.GUI.Controls.Interfaces.IRibbonCheckBox chbAutoRemoveCompletedItems = ribbon.CreateCheckBox("chbAutoRemoveCompletedItems", TORMENEX.GUI.Localizator.CreateString("AutoRemoveCompletedItems"), null);
            chbAutoRemoveCompletedItems.BindCheckedToPropertyFromDataContext(autoRemoveCompletedItemsPropertyName);
            btnDownloadOptions.AddRibbonItem(chbAutoRemoveCompletedItems);
            TORMENEX.GUI.Controls.Interfaces.IRibbonCheckBox chbAutoOpenOutputFolderWhenDone = ribbon.CreateCheckBox("chbAutoOpenOutputFolderWhenDone", TORMENEX.GUI.Localizator.CreateString("AutoOpenOutputFolderWhenDone"), null);
            chbAutoOpenOutputFolderWhenDone.BindCheckedToPropertyFromDataContext(autoOpenOutputFolderWhenDonePropertyName);
            btnDownloadOptions.AddRibbonItem(chbAutoOpenOutputFolderWhenDone);
            TORMENEX.GUI.Controls.Interfaces.IRibbonCheckBox chbAutoCloseThisWindowWhenDone = ribbon.CreateCheckBox("chbAutoCloseThisWindowWhenDone", TORMENEX.GUI.Localizator.CreateString("AutoCloseThisWindowWhenDone"), null);
            chbAutoCloseThisWindowWhenDone.BindCheckedToPropertyFromDataContext(autoCloseThisWindowWhenDonePropertyName);
            btnDownloadOptions.AddRibbonItem(chbAutoCloseThisWindowWhenDone);
            TORMENEX.GUI.Controls.Interfaces.IRibbonCheckBox chbAutoShutdownThisComputerWhenAllDone = ribbon.CreateCheckBox("chbAutoShutdownThisComputerWhenAllDone", TORMENEX.GUI.Localizator.CreateString("AutoShutdownThisComputerWhenAllDone"), null);
            chbAutoShutdownThisComputerWhenAllDone.BindCheckedToPropertyFromDataContext(autoShutdownThisComputerWhenAllDonePropertyName);
            btnDownloadOptions.AddRibbonItem(chbAutoShutdownThisComputerWhenAllDone);
            // Thickness(2, 0, 0, 0) adds 2 units on the left side only.
            btnDownloadOptions.Margin = new System.Windows.Thickness(2d, 0d, 0d, 0d);
            downloadOptionsGroup.AddRibbonItem(btnDownloadOptions);
            ribbon.AddGroup(downloadOptionsGroup);
        }
    }
}

#pragma warning restore 1591
