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
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.IE.Extensions;
using TORMENEX.VideoDownloader.Model.Extensions;
using TORMENEX.VideoDownloader.Model.Media;
using TORMENEX.VideoDownloader.Model.Sites;
using TORMENEX.VideoDownloader.Model.Static;
using TORMENEX.VideoDownloader.Model.Youtube;
using TORMENEX.VideoDownloader.ViewModels.Youtube;
using YouTubeService = TORMENEX.VideoDownloader.Model.Sites.Youtube.YouTubeService;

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
        #endregion Properties 

        
        //---------------------------------------------------------------------
        public YoutubeViewModel()
        {
            // Clear and Search are enabled only while SearchParameters is true.
            YoutubeClearCommand = new DelegateCommand(() => Clear(), () => SearchParameters);
            YoutubeSearchCommand = new DelegateCommand(
                () =>
                {
                    // Paging is turned off at the start of every new search and turned back on
                    // only when a search finishes without being aborted.
                    DoesSupportPagingForTheSelectedFilters = false;
                    Search();
                },
                () => SearchParameters);
            
            YoutubeBrowseCommand = new DelegateCommand(
                () => ResumeBrowse(),
                () => ActivePage != null);
            
            // Download is enabled when each of the two selections is either unset or carries a
            // Watch. A plain text entry with no Watch behind it disables the command.
            YoutubeDownloadCommand = new DelegateCommand(
                () => DownloadWatch(),
                () => (ActiveWatchHint == null || ActiveWatchHint.Watch != null) &&
                      (ActiveWatch == null || ActiveWatch.Watch != null));


            WatchesHintList = new ViewModelCollection();
            // Hints are seeded with the response resolutions before the service is initialised.
            // This call only reads the static table.
            YouTubeService.ResponseResolutions.ToList().ForEach(rr => WatchesHintList.Add(new YoutubeSearchTextViewModel(rr.Value.ToString())));
            YouTubeService.Init(ApplicationHelper.ApplicationIdNumber);

            

            Countries = new ViewModelCollection();
            // The parameterless item goes first in every filter list, ahead of the real choices.
            Countries.Add(new YoutubeSearchTextCollectionItemViewModel());
            YouTubeService.GetCountries().ForEach(c => Countries.Add(new YoutubeSearchTextCollectionItemViewModel(c.Name)));
            ActiveCountry = new YoutubeSearchTextViewModel();
            
            Languages = new ViewModelCollection();
            Languages.Add(new YoutubeSearchTextCollectionItemViewModel());
            YouTubeService.GetLanguages().ForEach(l => Languages.Add(new YoutubeSearchTextCollectionItemViewModel(l.Name)));
            ActiveLanguage = new YoutubeSearchTextViewModel();

            Uploads = new ViewModelCollection();
            Uploads.Add(new YoutubeSearchTextCollectionItemViewModel());
            ActiveUpload = new YoutubeSearchTextViewModel();
            
            ResultTypes = new ViewModelCollection();
            ResultTypes.Add(new YoutubeSearchTextCollectionItemViewModel());
            ResultTypes.Add(new YoutubeSearchTextCollectionItemViewModel("Video"));
            ResultTypes.Add(new YoutubeSearchTextCollectionItemViewModel("Playlist"));

            ActiveResultType = new YoutubeSearchTextViewModel();

            Durations = new ViewModelCollection();
            Durations.Add(new YoutubeSearchTextCollectionItemViewModel());
            Durations.Add(new YoutubeSearchTextCollectionItemViewModel("Less than 4 minutes"));
            Durations.Add(new YoutubeSearchTextCollectionItemViewModel("Between 4 and 20 minutes"));
            Durations.Add(new YoutubeSearchTextCollectionItemViewModel("More than 20 minutes"));
            ActiveDuration = new YoutubeSearchTextViewModel();

            Features = new ViewModelCollection();
            Features.Add(new YoutubeSearchTextCollectionItemViewModel());
            Features.Add(new YoutubeSearchTextCollectionItemViewModel("Creative Commons"));
            Features.Add(new YoutubeSearchTextCollectionItemViewModel("Closed captioned"));
            Features.Add(new YoutubeSearchTextCollectionItemViewModel("3D"));
            Features.Add(new YoutubeSearchTextCollectionItemViewModel("HD"));
            Features.Add(new YoutubeSearchTextCollectionItemViewModel("Purchased"));
            Features.Add(new YoutubeSearchTextCollectionItemViewModel("Live"));
            Features.Add(new YoutubeSearchTextCollectionItemViewModel("Location"));
            Features.Add(new YoutubeSearchTextCollectionItemViewModel("360"));
            Features.Add(new YoutubeSearchTextCollectionItemViewModel("Rented"));
            Features.Add(new YoutubeSearchTextCollectionItemViewModel("Subtitles / CC"));
            Features.Add(new YoutubeSearchTextCollectionItemViewModel("Watch local videos"));
            ActiveFeature = new YoutubeSearchTextViewModel();

            SortBys = new ViewModelCollection();
            SortBys.Add(new YoutubeSearchTextCollectionItemViewModel());
            SortBys.Add(new YoutubeSearchTextCollectionItemViewModel("Upload date"));
            SortBys.Add(new YoutubeSearchTextCollectionItemViewModel("View count"));
            SortBys.Add(new YoutubeSearchTextCollectionItemViewModel("Rating"));

            ActiveSortBy = new YoutubeSearchTextViewModel();

            ChannelsHintList = new ViewModelCollection();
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

            // Old hints are dropped before the new lookup, so a lookup that returns nothing leaves
            // the list empty.
            ChannelsHintList.Clear();

            var provider = new SearchResultsProvider(newText);

            // Every page of channel results is read synchronously on the calling thread, with no
            // count limit. A broad search keeps this handler busy until the pages run out.
            while (provider.HasNextPage)
            {
                foreach (YouTubeChannelSearchResult result in provider.GetNextPage<YouTubeChannelSearchResult>())
                {
                    ChannelsHintList.Add(new YoutubeSearchTextViewModel(result.Title, result));     
                }
            }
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

            Uri uri = null;
            SearchResultsProvider provider = null;

            // Only text that starts with this prefix and also parses as an absolute URI is read as
            // a link. Anything else, including a link with a different scheme or host spelling,
            // goes to the keyword search below.
            bool shouldSearchViaUri = newText.StartsWith("http://www.youtube", StringComparison.OrdinalIgnoreCase)
                                      && Uri.TryCreate(newText, UriKind.Absolute, out uri);

            // A null count means no limit (the "all" setting). Any other setting is cast straight
            // to its numeric value and used as the result limit.
            int? count = Settings.SearchResultsCount != SearchResultsCount.SearchResultsCountAll
                            ? (int)Settings.SearchResultsCount
                            : (int?)null;

            if (shouldSearchViaUri)
            {
                foreach (string watchUri in uri.GetWatchUris(count))
                {
                    WatchesHintList.Add(new YoutubeSearchTextViewModel(watchUri));
                }
            }
            else
            {
                provider = new SearchResultsProvider(SearchResultsProvider.GetSearchUri(newText), count);
                                                         
                // The keyword search stops early once the provider reports an abort.
                while (provider.HasNextPage && !provider.IsAborted)
                {
                    foreach (YouTubeWatchSearchResult result in provider.GetNextPage<YouTubeWatchSearchResult>())
                    {
                        var youTubeWatch = new YouTubeWatch
                                               {
                                                   Title = result.Title,
                                                   Video = { Uri = new Uri(result.WatchUrl) }
                                               };

                        WatchesHintList.Add(new YoutubeSearchTextViewModel(result.Title, youTubeWatch));   
                    }
                }
            }

            // The loop below appends to WatchesHintList, so it iterates over a snapshot of the
            // current hint texts rather than the live list.
            var query = WatchesHintList.Cast<IText>().Select(it => it.Text).ToList();
            
            foreach (string phrase in query)
            {
                // On the link path the provider stays null, so this second pass never runs. It
                // also stops as soon as the keyword search is aborted.
                if(provider == null || provider.IsAborted)
                {
                    break;
                }

                // Each existing hint text is re-added as a plain phrase entry, followed by the
                // results searched for that phrase. So the list grows in phrase-then-results
                // groups.
                WatchesHintList.Add(new YoutubeSearchTextViewModel(phrase));
    
                foreach (YouTubeWatchSearchResult result in provider.GetNextPage<YouTubeWatchSearchResult>(phrase))
                {
                    var youTubeWatch = new YouTubeWatch
                    {
                        Title = result.Title,
                        Video = { Uri = new Uri(result.WatchUrl) }
                    };

                    WatchesHintList.Add(new YoutubeSearchTextViewModel(result.Title, youTubeWatch));
                }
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

                // Any running search is stopped before the new provider is built and the shared
                // collections are cleared.
                AbortSearch(false);
                
                int? count = Settings.SearchResultsCount != SearchResultsCount.SearchResultsCountAll
                                ? (int) Settings.SearchResultsCount
                                : (int?) null;
                SearchResultsProvider provider;

                ListBox itemsControl;
                // SyncRoot is also taken by the background task when it finishes. Clearing Watches
                // and Pages and resetting the paging flag here keeps a finishing search from
                // mixing its end state into the new one.
                lock (SyncRoot)
                {
                    // ReSharper disable once RedundantAssignment
                    provider = provider = new SearchResultsProvider(SearchResultsProvider.GetSearchUri(newText, ActivePage.Text), count);

                    Watches.Clear();

                    Pages.Clear();
                
                    DoesSupportPagingForTheSelectedFilters = false;

                    // Scrolls the first list box in the view back to the top. This runs only when
                    // the list box exists and still holds items, since GetItemAt(0) needs at least
                    // one.
                    itemsControl = View.FindFirstDescendentOfType<ListBox>();
                    if (itemsControl != null && itemsControl.Items.Count > 0)
                    {
                        itemsControl.ScrollIntoView(itemsControl.Items.GetItemAt(0));
                    }
                }
                
                // Raised before the task starts so the UI can show that a search is running.
                OnPropertyChanged(PropertyNames.SearchInProgress);

                LoadWatchesProgress = "Fetching results please wait...";
                
                // Result pages are fetched off the UI thread. Every change to bound collections
                // inside this task goes through the Dispatcher.
                Task.Factory.StartNew(
                    () =>
                    {
                        try
                        {

                            while (provider.HasNextPage)
                            {
                                // Checked once per page, so an abort takes effect only after the
                                // current page has been fully added.
                                if (provider.IsAborted)
                                {
                                    break;
                                }
                                
                                foreach (YouTubeWatchSearchResult result in provider.GetNextPage<YouTubeWatchSearchResult>())
                                {
                                    var youTubeWatch = new YouTubeWatch
                                                           {
                                                               Title = result.Title,
                                                               Owner = { DisplayName = result.Owner },
                                                               Thumbnail =
                                                                   {
                                                                       Uri = new Uri(result.ThumbnailUrl)
                                                                   },
                                                               CreatedOnText = result.CreatedOn,
                                                               Video = { Uri = new Uri(result.WatchUrl) },
                                                               ViewCount = result.ViewCount,
                                                               Duration = result.Duration
                                                           };

                                    //loading the newly created time ago info
                                    DateTime createdOn;
                                    // Turns the site's date text into a DateTime, for example
                                    // "Monday, 5 Mar 2012", parsed with the en-US culture and
                                    // taken as UTC. When parsing fails, CreatedOn stays unset and
                                    // the raw text from the result is kept as CreatedOnText.
                                    if (DateTime.TryParseExact(
                                        result.CreatedOn,
                                        "dddd, d MMM yyyy",
                                        new CultureInfo("en-US"),
                                        DateTimeStyles.AssumeUniversal,
                                        out createdOn))
                                    {
                                        youTubeWatch.CreatedOn = createdOn;
                                        youTubeWatch.CreatedOnText = createdOn.AgoStyle();
                                    }

                                    //loading an arbitrary thumb image in the background
                                    Task.Factory.StartNew(
                                        () =>
                                        {
                                            try
                                            {
                                                youTubeWatch.SingleThumbnailUri = youTubeWatch.ThumbnailUri.GetSingleThumbnailUri();
                                            }
                                            catch (Exception exception)
                                            {
                                                // log and eat the exception
                                                DebugProvider.LogException(exception);
                                            }

                                        });
                                    // Invoke rather than BeginInvoke waits until the item is
                                    // really added. That keeps the Watches.Count shown in the
                                    // progress text in step with the list.
                                    Dispatcher.Invoke(new Action(() => Watches.Add(new YoutubeWatchViewModel(youTubeWatch))));

                                    if (itemsControl != null)
                                    {
                                        // Keeps the newest item in view. This is skipped when no
                                        // list box was found at search start.
                                        Dispatcher.Invoke(new Action(() => itemsControl.ScrollIntoView(itemsControl.Items.GetItemAt(itemsControl.Items.Count - 1))));
                                    }
                                }

                                // Updated once per page, not once per item.
                                LoadWatchesProgress = string.Format("Loaded {0} items so far, searching for more results ...", Watches.Count);
                            }

                            LoadWatchesProgress =
                                provider.IsAborted
                                    ? string.Format(
                                        "The search preview has been interrupted with {0} items fetched so far", Watches.Count
                                        )
                                    : string.Format(
                                        "Loaded all {0} items left for preview, the search results have been exhausted", Watches.Count
                                        );

                            // The lock keeps this from racing with a new search that clears Pages
                            // under the same SyncRoot.
                            lock(SyncRoot)
                            {
                                // Only a search that ran to the end gets the "all items" page
                                // entry. An aborted search leaves Pages as it was.
                                if (!provider.IsAborted)
                                {
                                    //the first 'all pages' item must be manually inserted
                                    Pages.Insert(0, new YoutubeSearchTextViewModel("Showing all items"));
                                    // Marks the provider's next page as the all-items entry. The
                                    // next line then shows this value in the progress text.
                                    provider.NextPageUrl = YoutubeSearchTextViewModel.AllItemsText;
                                }
                            }
                            // Appended on both paths, so an aborted search shows whatever
                            // next-page URL the provider held.
                            LoadWatchesProgress += string.Format("\r\n{0}", provider.NextPageUrl);
                        }
                        catch(Exception exception)
                        {
                            // just eat the exception and log
                            DebugProvider.LogException(exception);
                        }
                        finally
                        {
                            // The search-in-progress change and the command requery are raised
                            // only while IsSearching is still set. The requery has to be raised on
                            // the UI thread, hence the Invoke.
                            if (IsSearching)
                            {
                                // let the ui know the search command can be enabled again
                                OnPropertyChanged(PropertyNames.SearchInProgress);
                                Dispatcher.Invoke(new Action(() => CommandManager.InvalidateRequerySuggested()));
                            }

                            // Paging is offered only when the search was not aborted, which
                            // matches the condition for inserting the all-items page.
                            lock (SyncRoot)
                            {
                                //the whole search operation can be interrupted by user browse command
                                IsSearching = false;
                                DoesSupportPagingForTheSelectedFilters = !provider.IsAborted;
                            }
                        }
                    });
        }
        #endregion Event Handlers 
    }
}
