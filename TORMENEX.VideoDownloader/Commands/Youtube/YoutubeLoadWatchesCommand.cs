/*
 * Loads the watch items that match the current search filter on a background task and shows them.
 * BeginExecute gets the matching URLs from WatchBLL, loads the watch models by their IDs, and
 * wraps them in a new WatchViewModels. It then fills stream URLs, downloads images while reporting
 * progress through DownloadingProgress, and waits on the thumbnail load message. Between steps it
 * checks for cancellation and returns the collection built so far. EndExecute moves the result
 * into WatchViewModels under a lock, selects the first item, and reruns both hint list commands.
 * It then clears the loading dialog and schedules a delayed pass that drops UrlForLoading.
 */
namespace TORMENEX.VideoDownloader.Commands.Youtube
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Abstract;
    using TORMENEX.VideoDownloader.BLL.HintLists;
    using TORMENEX.VideoDownloader.Commands.Youtube.Abstract;
    using TORMENEX.VideoDownloader.Commands.Youtube.HintLists;
    using TORMENEX.VideoDownloader.Common;
    using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
    using TORMENEX.VideoDownloader.Common.Providers;
    using System.Linq;
    using TORMENEX.VideoDownloader.BLL.Youtube;
    using TORMENEX.Common.Tremble;
    using System.Threading;
    using TORMENEX.VideoDownloader.ViewModels.Youtube;
    using TORMENEX.VideoDownloader.Common.ExceptionHandling;

    public sealed partial class YoutubeLoadWatchesCommand : BaseYoutubeCommand, IAsyncCommand
    {
        /// <summary>
        /// Empties and releases WatchViewModels under a lock on it before the base disposal.
        /// Because the field is set to null, a second Dispose skips this block.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (this.WatchViewModels != null)
            {

                lock (this.WatchViewModels)
                {
                    var watchViewModels = (WatchViewModels)this.WatchViewModels;
                    watchViewModels.Collection.Clear();

                    foreach (var watchViewModel in watchViewModels.Collection)
                    {
                        var snippets = watchViewModel.Model.ImageSnippets;

                        if (snippets != null)
                        {
                            ((WatchViewModels)this.WatchViewModels).Collection.Clear();
                        }
                    }

                    this.WatchViewModels = null;
                }
            }

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Progress callback for the image download. It sends a main and a secondary progress
        /// message whenever the percent has grown by at least hundredth since the last send.
        /// </summary>
        private void DownloadingProgress(long downloadedSize, long bytesToDownload)
        {
            // hundredth works out to (int)(100f / 100f) = 1, so messages go out at most once per
            // whole percent. Example: 250000 of 1000000 bytes gives 25, which is sent if the last
            // sent value was 24 or lower.
            int hundredPercent = 100;
            int hundredth = ((int)(((float)hundredPercent) / ((float)100)));

            int percent = -1;

            lock (this.LastUpdateImageProgress)
            {
                // A zero total leaves percent at -1 and sends nothing.
                if (bytesToDownload != 0)
                {
                    // The product is formed in double, so downloadedSize * 100 cannot overflow a
                    // long.
                    percent = ((int)((double)downloadedSize * 100d / (double)bytesToDownload));

                    if (percent - this.LastUpdateImageProgress >= hundredth)
                    {
                        this.LastUpdateImageProgress = percent;

                        this.viewModel.Bus.Send(
                            YoutubeLargeOperations.Token,
                            this.viewModel.Messages.ID_MESSAGE_YOUTUBE_PROGRESS_LOAD_WATCH_IMAGES,
                            null,
                            this.viewModel.Translator.Translate("Message:Youtube:LoadThumbImage") + " (" +
                            ByteConvertor.ConvertToKilobyte(downloadedSize) + " " +
                            this.viewModel.Translator.Translate("Message:FileDownload:From") + " " +
                            ByteConvertor.ConvertToKilobyte(bytesToDownload) +
                            this.viewModel.Translator.Translate("Word:KByte") + ").",
                            percent);

                        this.viewModel.Bus.Send(
                            YoutubeLargeOperations.Token,
                            this.viewModel.Messages.ID_MESSAGE_YOUTUBE_PROGRESS_LOAD_WATCH_IMAGES_SECONDARY,
                            null,
                            percent);
                    }
                }
            }
        }

        /*Always true because result without filter else execute ViewModel change command */
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// A call without a parameter runs the same task with null.
        /// </summary>
        public override void Execute()
        {
            this.Execute(null);
        }

        public override void Execute(object parameter)
        {
            // Starts the CommonWatchLoader task with translated progress, result and error texts.
            // BeginExecute runs in the background and EndExecute runs after it.
            this.BaseTrembleTask(
                LoaderFactory.EnumLoader.CommonWatchLoader,
                this.viewModel.Translator.Translate("Message:Youtube:LoadWatchInProgress"),
                this.viewModel.Translator.Translate("Message:Youtube:LoadWatchResultMessage"),
                this.viewModel.Translator.Translate("Message:Youtube:LoadWatchError"),
                this.BeginExecute,
                this.EndExecute,
                parameter,
                this.viewModel.ActiveLoadingNotifyDialogDescription, null);
        }
        
        public void SyncExecute()
        {
            this.viewModel.Execution.Execute();
        }

        public override void Cancel()
        {
            // Cancels the same loader and hands it EndExecute.
            this.BaseTrembleTaskCancel(
             LoaderFactory.EnumLoader.CommonWatchLoader,
             this.EndExecute);
        }

        private object BeginExecute(CancellationToken cancellationToken,
                object parameters)
        {
            var watchViewModels =
                 new WatchViewModels(this.viewModel);

            WatchBLL watchBll =
                null;

            // Only the read of WatchBLL happens under SyncRoot; the calls made on it below run
            // outside that lock.
            lock (this.viewModel.SyncRoot)
            {
                watchBll = this.viewModel.Context.WatchBLL;
            }

            var urls =
                watchBll.LoadYoutubeWatchesUrlsOnlyBySearchFilter(cancellationToken);

            if (cancellationToken.IsCancellationRequested)
            {
                return watchViewModels;
            }

            // No URLs means an empty collection is returned, and EndExecute then clears the shown
            // list. idsOfWatchesForLoading is a lazy query over urls, enumerated anew by each call
            // that takes it.
            if (urls != null && urls.Any())
            {
                /*Filling IDs*/
                var idsOfWatchesForLoading =
                    from u in urls
                    select u.WatchId;

                if (cancellationToken.IsCancellationRequested)
                {
                    return watchViewModels;
                }

                /*Load by Ids*/
                var watchDomainModels =
                    watchBll.GetCollectionByIds(idsOfWatchesForLoading, cancellationToken);

                if (cancellationToken.IsCancellationRequested)
                {
                    return watchViewModels;
                }

                /*Creating View Model Collection*/
                foreach (var watchModel in watchDomainModels)
                {
                    // Each model gets a view model in the new collection, which is not the shown
                    // one; EndExecute moves the items over.
                    var watchViewModel =
                           watchViewModels.Create(watchModel);

                    watchViewModels.Collection.Add(watchViewModel);
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    return watchViewModels;
                }

                /*Filling stream URLs*/
                watchBll.FillStreamsUrlForWatchItems(idsOfWatchesForLoading, watchDomainModels, cancellationToken);

                if (cancellationToken.IsCancellationRequested)
                {
                    return watchViewModels;
                }

                /*Downloading*/
                watchBll.DownloadImagesForWatchItems(watchViewModels.Collection, cancellationToken, this.DownloadingProgress);

                if (cancellationToken.IsCancellationRequested)
                {
                    return watchViewModels;
                }
                
                /*Loading image*/
                var withoutCache =
                    this.viewModel.Bus.SendAsync(
                            YoutubeLargeOperations.Token,
                            this.viewModel.Messages.ID_MESSAGE_YOUTUBE_THUMB_NAIL_IMAGE_WITHOUT_CACHE_LOAD,
                            null);

                // SendAsync may return no task. When it returns one, the background thread blocks
                // until the thumbnail load finishes.
                if (withoutCache != null)
                {
                    withoutCache.Wait();
                }
            }
            
            return watchViewModels;
        }

        /// <summary>
        /// A result that is not a WatchViewModels leaves the shown list as it was. The follow-up
        /// commands, the dialog clearing and the cleaner still run.
        /// </summary>
        private void EndExecute(TrembleTask task, CancellationToken cancellationToken)
        {
            var watchViewModels = task.Result as WatchViewModels;

            if (watchViewModels != null)
            {
                lock (this.WatchViewModels)
                {
                    this.WatchViewModels.Collection.Clear();

                    var collectionViewModel = this.WatchViewModels as WatchViewModels;

                    if (watchViewModels != null)
                    {
                        foreach (var watchViewModel in watchViewModels.Collection)
                        {
                            // Each item's model is updated with the shown collection's translator
                            // before the item joins that list.
                            watchViewModel.UpdateModel(this.WatchViewModels.Translator);
                            collectionViewModel.Collection.Add(watchViewModel);
                        }
                    }

                    // After a non-empty load, the first item is selected.
                    if (this.WatchViewModels.Collection.Count > 0)
                    {
                        this.WatchViewModels.Collection[0].IsSelected = true;
                    }
                }
            }

            // With an execution attached, both hint list commands run again with its parameter,
            // watches first.
            if (task.Execution != null)
            {
                ExecuteCommand(YoutubeLoadHintListForWatchesCommand.CommandName, task.Execution.Parameter);
                ExecuteCommand(YoutubeLoadHintListForChannelsCommand.CommandName, task.Execution.Parameter);
            }

            this.ClearLoadingDialog();

            // Schedules the cleaner with After(100), keyed by this type's name, and passes
            // ERROR_STOP_BACKGROUND_DATA_LOADING_WATCH_IMAGES.
            DelayedTaskMechanism
               .Do(this.delayedCleanerForWatchesViewModel_OnExecute)
               .After(100)
               .EmptyOrTaskIndefiniteOrLimit(
                    this.GetType().ToString(),
                    this.delayedCleanerForWatchesViewModel_OnExecute,
                    CommonErrorHandlingProvider.ERROR_STOP_BACKGROUND_DATA_LOADING_WATCH_IMAGES,
                    null);

        }

        /// <summary>
        /// Sets UrlForLoading to null on each watch: first in state when it is a WatchViewModels,
        /// then in ViewModelWatches. A cancellation request stops it midway, and later items keep
        /// their URLs.
        /// </summary>
        private void delayedCleanerForWatchesViewModel_OnExecute(object state, CancellationToken cancellationToken)
        {
            var watches =
                 state as WatchViewModels;

            if (watches != null)
            {
                foreach (var watch in watches.Collection)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    watch.Model.UrlForLoading = null;
                }
            }

            var collection =
                this.viewModel.ViewModelWatches as WatchViewModels;

            if (collection != null)
            {
                foreach (var watch in collection.Collection)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    watch.Model.UrlForLoading = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds DomainModelFilters from ViewModelFilters. Each view-model filter becomes a
        /// domain filter made with the shared creator and is stored under its
        /// ImplementerType.Collection key, so a later filter with the same key overwrites an
        /// earlier one.
        /// </summary>
        private void FillModelFiltersFromViewModelFilters()
        {
            var viewModelCollection =
                  ((WatchViewModels)this.WatchViewModels).ViewModelFilters;

            var collection =
                  ((WatchViewModels)this.WatchViewModels).DomainModelFilters;

            var creator =
                WatchViewModels.CreateModelFilterItem();

            foreach (var viewModel in viewModelCollection)
            {
                collection[viewModel.ImplementerType.Collection] =
                     this.WatchViewModels.CreateFilter(viewModel, creator);
            };
        }
    }
}
