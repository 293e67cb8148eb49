using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using TORMENEX.Common;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model;
using TORMENEX.Model.Media;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using TORMENEX.GUI.Commands;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.BLL.Modules;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.Presenters;
using TORMENEX.VideoDownloader.ViewModels.Youtube;

namespace TORMENEX.VideoDownloader.ViewModels
{
    /// <summary>
    /// Screen model for searching the video site: filter lists, type-ahead hints for channels and
    /// videos, and result loading in the background with progress text and paging.
    /// </summary>
    public class YoutubeViewModel : ViewModel,
                                    ICustomViewModelSettings<YoutubeSettingsViewModel>
    {
        private string loadWatchesProgress;
        private bool doesSupportPagingForTheSelectedFilters;
        private readonly YoutubeModule youtubeModule;
        private CancellationTokenSource searchCancellation = new CancellationTokenSource();
        private MediaInfoForDownloading activeMediaInfo;
        private bool isMediaInfoSourceExtracting;

        //---------------------------------------------------------------------
        #region  Properties 

        public YoutubeSettingsViewModel Settings
        {
            get;
            private set;
        }

        /// <summary>
        /// Exposes Settings under the base ViewModel type for the custom-settings interface.
        /// </summary>
        public ViewModel CustomSettings
        {
            get
            {
                return Settings;
            }
        }

        public ViewModelCollection Countries
        {
            get;
            private set;
        }

        public ViewModelCollection Languages
        {
            get;
            private set;
        }

        public ViewModelCollection Uploads
        {
            get;
            private set;
        }

        public ViewModelCollection ResultTypes
        {
            get;
            private set;
        }

        public ViewModelCollection Durations
        {
            get;
            private set;
        }

        public ViewModelCollection Features
        {
            get;
            private set;
        }

        public ViewModelCollection SortBys
        {
            get;
            private set;
        }

        public ViewModelCollection Watches
        {
            get;
            private set;
        }

        public ViewModelCollection Pages
        {
            get;
            private set;
        }

        public ViewModelCollection ChannelsHintList
        {
            get;
            private set;
        }

        public ViewModelCollection WatchesHintList
        {
            get;
            private set;
        }

        public YoutubeSearchTextViewModel ActiveCountry
        {
            get;
            private set;
        }

        public YoutubeSearchTextViewModel ActiveLanguage
        {
            get;
            private set;
        }

        public YoutubeSearchTextViewModel ActiveUpload
        {
            get;
            private set;
        }

        public YoutubeSearchTextViewModel ActiveResultType
        {
            get;
            private set;
        }

        public YoutubeSearchTextViewModel ActiveDuration
        {
            get;
            private set;
        }

        public YoutubeSearchTextViewModel ActiveFeature
        {
            get;
            private set;
        }

        public YoutubeSearchTextViewModel ActiveSortBy
        {
            get;
            private set;
        }

        public YoutubeSearchTextViewModel ActiveChannel
        {
            get;
            private set;
        }

        public YoutubeSearchTextViewModel ActiveWatchHint
        {
            get;
            private set;
        }

        public YoutubeSearchTextViewModel ActiveWatch
        {
            get;
            private set;
        }

        public YoutubeSearchTextViewModel ActivePage
        {
            get;
            private set;
        }

        /// <summary>
        /// The setter raises change notification on every assignment, even when the value is the
        /// same. The background task sets this often.
        /// </summary>
        public string LoadWatchesProgress
        {
            get
            {
                return loadWatchesProgress;
            }
            set
            {
                loadWatchesProgress = value;
                OnPropertyChanged("LoadWatchesProgress");
            }
        }

        /// <summary>
        /// True only after a search has completed without abort. Any new search resets it to false.
        /// </summary>
        public bool DoesSupportPagingForTheSelectedFilters
        {
            get
            {
                return doesSupportPagingForTheSelectedFilters;
            }
            set
            {
                doesSupportPagingForTheSelectedFilters = value;
                OnPropertyChanged("DoesSupportPagingForTheSelectedFilters");
            }
        }

        public ICommand YoutubeClearCommand
        {
            get;
            set;
        }

        public ICommand YoutubeSearchCommand
        {
            get;
            set;
        }

        public ICommand YoutubeBrowseCommand
        {
            get;
            set;
        }

        public ICommand YoutubeDownloadCommand
        {
            get;
            set;
        }

        public ICommand YoutubePreviewCommand
        {
            get;
            set;
        }

        public ICommand YoutubeDoubleClickCommand
        {
            get;
            set;
        }

        /// <summary>
        /// True while a search runs.
        /// </summary>
        public bool IsSearching
        {
            get;
            private set;
        }

        /// <summary>
        /// There is something to search for: text in the search box, or a channel.
        /// </summary>
        public bool HasSearchParameters
        {
            get { return !String.IsNullOrWhiteSpace(ActiveWatchHint.Text) || !String.IsNullOrEmpty(ActiveChannel.SelectedItemIDValue); }
        }

        /// <summary>
        /// Taken by a search when it starts and when it ends.
        /// </summary>
        public object SyncRoot
        {
            get;
            private set;
        }

        /// <summary>
        /// The media of the link typed in the search box, and its download's media type and format.
        /// </summary>
        public MediaInfoSourceHelperForDownloading MediaInfoSourceHelperForDownloading
        {
            get;
            private set;
        }

        public MediaInfoForDownloading ActiveMediaInfo
        {
            get { return activeMediaInfo; }
            set { activeMediaInfo = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// True while the typed link's media info is read.
        /// </summary>
        public bool IsMediaInfoSourceExtracting
        {
            get { return isMediaInfoSourceExtracting; }
            set { isMediaInfoSourceExtracting = value; OnPropertyChanged(); }
        }
        #endregion Properties 

        
        //---------------------------------------------------------------------
        /// <summary>
        /// The filter lists are those of the business layer's YouTube module, which searches with
        /// their items' codes; the hint lists read the site in the background. The Download and
        /// double-click commands, and those of each result, are the presenter's.
        /// </summary>
        public YoutubeViewModel(BusinessLogic businessLogic)
        {
            youtubeModule = businessLogic.YoutubeModule;
            youtubeModule.ThumbnailsGUIUpdater = ThumbnailsGUIUpdater;
            var youtube = youtubeModule.Youtube;
            Settings = new YoutubeSettingsViewModel();
            SyncRoot = new object();
            MediaInfoSourceHelperForDownloading = new MediaInfoSourceHelperForDownloading();

            // Clear and Search are enabled only while HasSearchParameters is true.
            YoutubeClearCommand = new DelegateCommand(() => Clear(), () => HasSearchParameters);
            YoutubeSearchCommand = new DelegateCommand(
                () =>
                {
                    // Paging is turned off at the start of every new search and turned back on
                    // only when a search finishes without being aborted.
                    DoesSupportPagingForTheSelectedFilters = false;
                    Search();
                },
                () => HasSearchParameters);
            
            YoutubeBrowseCommand = new DelegateCommand(
                () => ResumeBrowse(),
                () => ActivePage != null);


            WatchesHintList = new ViewModelCollectionWithDataLoader(LoadWatchesHints);

            

            Countries = new ViewModelCollection();
            // The parameterless item goes first in every filter list, ahead of the real choices.
            Countries.Add(new YoutubeSearchTextCollectionItemViewModel());
            Fill(Countries, youtube.Countries);
            ActiveCountry = new YoutubeSearchTextViewModel();
            
            Languages = new ViewModelCollection();
            Languages.Add(new YoutubeSearchTextCollectionItemViewModel());
            Fill(Languages, youtube.Languages);
            ActiveLanguage = new YoutubeSearchTextViewModel();

            Uploads = new ViewModelCollection();
            Uploads.Add(new YoutubeSearchTextCollectionItemViewModel());
            Fill(Uploads, youtube.Uploads);
            ActiveUpload = new YoutubeSearchTextViewModel();
            
            ResultTypes = new ViewModelCollection();
            ResultTypes.Add(new YoutubeSearchTextCollectionItemViewModel());
            Fill(ResultTypes, youtube.ResultTypes);

            ActiveResultType = new YoutubeSearchTextViewModel();

            Durations = new ViewModelCollection();
            Durations.Add(new YoutubeSearchTextCollectionItemViewModel());
            Fill(Durations, youtube.Durations);
            ActiveDuration = new YoutubeSearchTextViewModel();

            Features = new ViewModelCollection();
            Features.Add(new YoutubeSearchTextCollectionItemViewModel());
            Fill(Features, youtube.Features);
            ActiveFeature = new YoutubeSearchTextViewModel();

            SortBys = new ViewModelCollection();
            SortBys.Add(new YoutubeSearchTextCollectionItemViewModel());
            Fill(SortBys, youtube.SortBys);

            ActiveSortBy = new YoutubeSearchTextViewModel();

            ChannelsHintList = new ViewModelCollectionWithDataLoader(LoadChannelsHints);
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel());
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("adamsavage"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("anomalisa"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("blackhat"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1023"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1001"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1002"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("IMAGINEdragons"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1003"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("mrbeast"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("OntarioPlace"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1004"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("Rarejob"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1005"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1006"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("rogerfederer"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1007"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1008"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1009"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1010"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1011"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1012"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1013"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1014"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1015"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1016"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1017"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1018"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1019"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1020"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1021"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("TrailerVault"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("transformers"));
            ChannelsHintList.Add(new YoutubeSearchTextCollectionItemViewModel("videofan1022"));

            ActiveChannel = new YoutubeSearchTextViewModel();
            ActiveChannel.PropertyChanged += ActiveChannelPropertyChanged;
            
            ActiveWatchHint = new YoutubeSearchTextViewModel();
            ActiveWatchHint.PropertyChanged += ActiveWatchHintPropertyChanged;

            Watches = new ViewModelCollection();

            ActiveWatch = new YoutubeSearchTextViewModel();
            ActiveWatch.PropertyChanged += ActiveWatchPropertyChanged;

            Pages = new ViewModelCollection();

            ActivePage = new YoutubeSearchTextViewModel();            
        }

        
        //---------------------------------------------------------------------
        #region  Event Handlers 

        private void ActiveChannelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to the Text property of an IText sender react here. Any other property
            // change is ignored.
            string newText = sender is IText && e.PropertyName == PropertyNames.Text
                                 ? ((IText)sender).Text
                                 : null;

            if (newText == null)
            {
                return;
            }

            // A chosen channel, like typed text, may change whether there is something to search.
            ((Command)YoutubeSearchCommand).RaiseCanExecuteChanged();
            ((Command)YoutubeClearCommand).RaiseCanExecuteChanged();

            // A channel chosen from the list puts its name in the box, and the list stays.
            if (ActiveChannel.SelectedItem != null && ActiveChannel.SelectedItem.Description == newText)
            {
                return;
            }

            // Old hints are dropped before the new lookup, so a lookup that returns nothing leaves
            // the list empty.
            ChannelsHintList.Clear();

            var channelsHintList = (ViewModelCollectionWithDataLoader)ChannelsHintList;

            // The channels are read in the background; a lookup started while one waits or runs
            // replaces it.
            channelsHintList.DataLoaderFilter = newText;
            channelsHintList.AsyncLoad();
        }

        private void ActiveWatchHintPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            string newText = sender is IText && e.PropertyName == PropertyNames.Text
                                 ? ((IText)sender).Text
                                 : null;

            if(newText == null)
            {
                return;
            }

            WatchesHintList.Clear();
            ((Command)YoutubeSearchCommand).RaiseCanExecuteChanged();
            ((Command)YoutubeClearCommand).RaiseCanExecuteChanged();

            string normalizedText;
            DownloadTaskSource source = youtubeModule.DetectDownloadTaskSourceForText(newText, out normalizedText);

            // Text that the module reads as a link (a video, a playlist, a user's page, a file or
            // several links), such as a link that a browser hands in, lists the videos behind it.
            // Anything else gets the site's suggestions of search text, read in the background.
            bool shouldSearchViaUri = YoutubePresenter.IsLink(source);

            var watchesHintList = (ViewModelCollectionWithDataLoader)WatchesHintList;
            if (shouldSearchViaUri)
            {
                watchesHintList.Cancel();
                foreach (DownloadTaskUri watchUri in GenerateUris(normalizedText, source.SourceType))
                {
                    WatchesHintList.Add(new ViewModelCollectionItem { Value = watchUri.Uri.AbsoluteUri, Description = watchUri.Uri.AbsoluteUri });
                }
            }
            else
            {
                watchesHintList.DataLoaderFilter = newText;
                watchesHintList.AsyncLoad();
            }
        }

        private void ActiveWatchPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
                string newText = sender is IText && e.PropertyName == PropertyNames.Text
                                     ? ((IText) sender).Text
                                     : null;

                if (newText == null)
                {
                    return;
                }

                // Mirrors the chosen text into the hint box. If setting Text raises
                // PropertyChanged, the hint handler runs and rebuilds WatchesHintList too.
                ActiveWatchHint.Text = newText;

                // Any running search is stopped before the new cancellation is built and the shared
                // collections are cleared.
                AbortSearch(false);
                
                CancellationTokenSource cancellation;

                // SyncRoot is also taken by the background task when it finishes. Clearing Watches
                // and Pages and resetting the paging flag here keeps a finishing search from
                // mixing its end state into the new one.
                lock (SyncRoot)
                {
                    cancellation = searchCancellation = new CancellationTokenSource();
                    FillModelFilters();

                    Watches.Clear();

                    Pages.Clear();
                
                    DoesSupportPagingForTheSelectedFilters = false;

                    IsSearching = true;
                }
                
                // Raised before the task starts so the UI can show that a search is running.
                OnPropertyChanged(PropertyNames.SearchInProgress);

                LoadWatchesProgress = "Fetching results please wait...";
                
                // The page of results chosen, else the first, is fetched off the UI thread; the
                // bound collections pass their changes to the UI thread themselves. The search
                // command's state is raised back on the thread that started the search.
                SynchronizationContext uiContext = SynchronizationContext.Current;
                Task.Factory.StartNew(
                    () =>
                    {
                        bool failed = false;
                        try
                        {
                            youtubeModule.Search(cancellation.Token);

                            // Checked once the page is read, so an abort takes effect before its
                            // results are added.
                            if (cancellation.IsCancellationRequested)
                            {
                                return;
                            }

                            var watches = youtubeModule.Youtube.Watches.Items.ToList();
                            foreach (YoutubeWatch result in watches)
                            {
                                Watches.Add(new YoutubeWatchViewModel(result));
                            }

                            LoadWatchesProgress = string.Format("Loaded {0} items so far, loading their thumbnails ...", Watches.Count);

                            // The thumbnails come in as they are read; those read after the last
                            // batch are shown here.
                            var screenShots = watches.Where(w => w.ScreenShot != null).Select(w => w.ScreenShot).ToArray();
                            youtubeModule.LoadThumbnailsForWatches(watches.Where(w => w.ScreenShot != null), cancellation.Token);
                            ThumbnailsGUIUpdater(screenShots, cancellation.Token);

                            LoadWatchesProgress =
                                cancellation.IsCancellationRequested
                                    ? string.Format(
                                        "The search preview has been interrupted with {0} items fetched so far", Watches.Count
                                        )
                                    : string.Format(
                                        "Loaded all {0} items of the page", Watches.Count
                                        );

                            // The lock keeps this from racing with a new search that clears Pages
                            // under the same SyncRoot.
                            lock(SyncRoot)
                            {
                                // Only a search that ran to the end lists the pages. An aborted
                                // search leaves Pages as it was.
                                if (!cancellation.IsCancellationRequested)
                                {
                                    Fill(Pages, youtubeModule.Youtube.Pages);
                                }
                            }
                            // Appended on both paths: the address searched.
                            LoadWatchesProgress += string.Format("\r\n{0}", youtubeModule.Youtube.Uri);
                        }
                        catch(Exception exception)
                        {
                            // The failure is logged and shown in place of the progress.
                            Log.Error(exception);
                            failed = true;
                            LoadWatchesProgress = string.Format("The search has failed: {0}", exception.Message);
                        }
                        finally
                        {
                            // The search-in-progress change and the command requery are raised
                            // only while IsSearching is still set. The requery has to be raised on
                            // the UI thread, hence the context.
                            if (IsSearching)
                            {
                                // let the ui know the search command can be enabled again
                                OnPropertyChanged(PropertyNames.SearchInProgress);
                                RaiseCanExecuteChanged(uiContext, YoutubeSearchCommand);
                            }

                            // Paging is offered only when the search was not aborted and did not
                            // fail, which matches the condition for listing the pages, and the site
                            // pages the filters chosen.
                            lock (SyncRoot)
                            {
                                //the whole search operation can be interrupted by user browse command
                                IsSearching = false;
                                DoesSupportPagingForTheSelectedFilters = !failed && !cancellation.IsCancellationRequested && youtubeModule.Youtube.DoesSupportPagingForTheSelectedFilters;
                            }
                        }
                    });
        }
        #endregion Event Handlers 

        /// <summary>
        /// The results a command acts on: those it is handed (the list's live selection), else
        /// its own result (a result's button), else the list's selected one, ActiveWatch's item.
        /// </summary>
        public IEnumerable<YoutubeWatchViewModel> SelectedWatches(object parameter, YoutubeWatchViewModel ownWatch)
        {
            var selection = parameter as IEnumerable;
            if (selection != null)
            {
                return selection.OfType<YoutubeWatchViewModel>().ToList();
            }

            return new[] { ownWatch ?? ActiveWatch.SelectedItem as YoutubeWatchViewModel }.Where(w => w != null).ToList();
        }

        /// <summary>
        /// Clears the results, the module's and the list's, with their images and pages.
        /// </summary>
        private void Clear()
        {
            youtubeModule.Clear();
            Watches.Clear();
            Pages.Clear();
            DoesSupportPagingForTheSelectedFilters = false;
        }

        /// <summary>
        /// A new search, from the first page of its results.
        /// </summary>
        private void Search()
        {
            ActivePage.Text = null;
            ActiveWatch.Text = ActiveWatchHint.Text ?? string.Empty;
        }

        /// <summary>
        /// The search again, at the page chosen.
        /// </summary>
        private void ResumeBrowse()
        {
            ActiveWatch.Text = ActiveWatchHint.Text ?? string.Empty;
        }

        /// <summary>
        /// Stops the running search; with waitForEnd, until its module call returns.
        /// </summary>
        private void AbortSearch(bool waitForEnd)
        {
            searchCancellation.Cancel();
            while (waitForEnd && IsSearching)
            {
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The boxes and filters into the module's model, which the search reads: the texts, the
        /// items chosen, and the page chosen.
        /// </summary>
        private void FillModelFilters()
        {
            var youtube = youtubeModule.Youtube;
            youtube.ActiveWatchHint.Text = ActiveWatchHint.Text;
            youtube.ActiveChannel.Text = ActiveChannel.Text;
            youtube.ActiveChannel.SelectedItemID = ActiveChannel.SelectedItemIDValue;
            youtube.ActiveCountry.SelectedItemID = ActiveCountry.SelectedItemIDValue;
            youtube.ActiveLanguage.SelectedItemID = ActiveLanguage.SelectedItemIDValue;
            youtube.ActiveUpload.SelectedItemID = ActiveUpload.SelectedItemIDValue;
            youtube.ActiveResultType.SelectedItemID = ActiveResultType.SelectedItemIDValue;
            youtube.ActiveDuration.SelectedItemID = ActiveDuration.SelectedItemIDValue;
            youtube.ActiveFeature.SelectedItemID = ActiveFeature.SelectedItemIDValue;
            youtube.ActiveSortBy.SelectedItemID = ActiveSortBy.SelectedItemIDValue;
            youtube.ActivePage.SelectedItemID = ActivePage.Text;
        }

        /// <summary>
        /// Shows each result's thumbnail that has been read.
        /// </summary>
        private void ThumbnailsGUIUpdater(VideoScreenShot[] screenShots, CancellationToken cancellationToken)
        {
            foreach (var watch in Watches.OfType<YoutubeWatchViewModel>().ToList())
            {
                var screenShot = ((YoutubeWatch)watch.Value).ScreenShot;
                if (screenShot != null && screenShot.ImagesBytes != null && screenShots.Contains(screenShot))
                {
                    watch.ScreenShot = screenShot.ImagesBytes;
                }
            }
        }

        /// <summary>
        /// The channels whose name holds the text, as the site finds them.
        /// </summary>
        private IEnumerable<ViewModelCollectionItem> LoadChannelsHints(string text, CancellationToken cancellationToken)
        {
            var youtube = youtubeModule.Youtube;
            lock (youtube.ChannelsHintList)
            {
                youtube.ActiveChannel.Text = text;
                youtubeModule.GetHintListForChannels(cancellationToken);
                return youtube.ChannelsHintList.Items.Select(YoutubeChannelViewModel.CreateNewCollectionItem).ToList();
            }
        }

        /// <summary>
        /// The videos that a link names; none when the site doesn't have them.
        /// </summary>
        private IEnumerable<DownloadTaskUri> GenerateUris(string link, DownloadTaskSourceType sourceType)
        {
            try
            {
                return youtubeModule.GenerateUrisForTextAndValidateThem(link, sourceType, CancellationToken.None);
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                return new DownloadTaskUri[0];
            }
        }

        /// <summary>
        /// The site's suggestions of search text.
        /// </summary>
        private IEnumerable<ViewModelCollectionItem> LoadWatchesHints(string text, CancellationToken cancellationToken)
        {
            var youtube = youtubeModule.Youtube;
            lock (youtube.WatchesHintList)
            {
                youtube.ActiveWatchHint.Text = text;
                youtubeModule.GetHintListForWatches(cancellationToken);
                return youtube.WatchesHintList.Items.Select(hint => new ViewModelCollectionItem { Value = hint.ID, Description = hint.Description }).ToList();
            }
        }

        /// <summary>
        /// One item per model with an ID, the ID as the value that the search reads
        /// (SelectedItemIDValue) and the description as the text.
        /// </summary>
        private static void Fill<T>(ViewModelCollection collection, BaseDomainModelCollection<T> models) where T : BaseDomainModelCollectionItem
        {
            foreach (T model in models.Items.Where(m => !String.IsNullOrEmpty(m.ID)))
            {
                collection.Add(new ViewModelCollectionItem { Value = model.ID, Description = model.Description });
            }
        }

        private static void RaiseCanExecuteChanged(SynchronizationContext context, ICommand command)
        {
            if (context != null)
                context.Post(state => ((Command)command).RaiseCanExecuteChanged(), null);
            else
                ((Command)command).RaiseCanExecuteChanged();
        }
    }
}
