/*
 * Base for the commands that open the active watch in the player window. Execute builds a
 * YoutubeWatchListConfig from three delegates (playlist HTML loading, playlist filling and the
 * player action) plus the active watch. It hands the config, the view model and the player control
 * to the watch-list callback that SecondaryWindowState selects. While the player is opening,
 * ChangedActiveWatchItem mirrors each newly active item into the watch view model. Each delegate
 * sets the loading notice text for its duration and clears it in a finally.
 */
namespace TORMENEX.VideoDownloader.Commands.Youtube.Abstract
{
    using TORMENEX.GUI.Dialogs;
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.BLL.WebServicesProvider.YoutubeService;
    using TORMENEX.VideoDownloader.BLL.Youtube;
    using TORMENEX.VideoDownloader.Common.ExceptionHandling;
    using TORMENEX.VideoDownloader.Common.Providers;
    using TORMENEX.VideoDownloader.Common.Providers.Dialogs;
    using TORMENEX.VideoDownloader.GUI;
    using TORMENEX.VideoDownloader.GUI.Controls.WatchLists.Callbacks;
    using TORMENEX.VideoDownloader.GUI.Controls.WatchLists.Extensions;
    using TORMENEX.VideoDownloader.GUI.Controls.WatchLists.HttpProvider;
    using TORMENEX.VideoDownloader.GUI.Views.Youtube;
    using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
    using TORMENEX.VideoDownloader.ViewModels;
    using TORMENEX.VideoDownloader.ViewModels.Youtube;
    using System;
    using System.Linq;
    using System.Threading;

    public abstract class BaseYoutubeWatchControlCommand : BaseYoutubeCommand
    {
        /// <summary>
        /// Opens the active watch in the player. It subscribes to item changes for the duration;
        /// the player action's finally block unsubscribes, or the opening itself where it fails
        /// or opens nothing.
        /// </summary>
        public override void Execute(object parameter)
        {
            // If the active watch is not a YoutubeWatchViewModel, this is null. Then nothing is
            // subscribed, unsubscribe does nothing, and the config receives null.
            var watchViewModel =
                 this.viewModel.ActiveWatch as YoutubeWatchViewModel;

            if (watchViewModel != null)
            {
                // Adding and removing the handler lock on the view model itself, the same lock
                // ChangedActiveWatchItem holds while copying fields.
                lock (watchViewModel)
                {
                    watchViewModel.ActiveWatchItemChanged += ChangedActiveWatchItem;
                }
            }

            /*Fill filter with current filter data*/
            this.FillViewModelFiltersFromModelFilters();

            // Ends the subscription: the player action's finally calls it, and so does the opening
            // where it fails or opens nothing.
            Action unsubscribe =
                 () =>
                 {
                     if (watchViewModel != null)
                     {
                         lock (watchViewModel)
                         {
                             watchViewModel.ActiveWatchItemChanged -= ChangedActiveWatchItem;
                         }
                     }
                 };

            // Restores the filters, shows the loading text, opens the player window, and always
            // clears the text and unsubscribes.
            Action<YoutubeWatchViewModel> action =
                 param =>
                 {
                     /*Rollback filter with current filter data*/
                     this.FillViewModelFiltersFromModelFilters();

                     // This delegate translates through the parameter's own Translator; the other
                     // two use the view model's.
                     this.viewModel.ActiveLoadingNotifyDialogDescription =
                       param.Translator.Translate("Message:Youtube:LoadWatchVideoInProgress");

                     try
                     {
                         YoutubeViewCommandProvider.ExecutePlayerSecondaryWindow(
                             this.viewModel,
                             param);
                     }
                     finally
                     {
                         this.viewModel.ActiveLoadingNotifyDialogDescription = null;

                         unsubscribe();
                     }
                 };

            // Loads the playlist HTML. The loading text is set and always cleared.
            Func<YoutubeWatch, CancellationToken, PlayListHtmlResult> youtubePlayList =
                (playList, cancellationToken) =>
                {
                    // Same text key as fillPlaylist shows while filling.
                    this.viewModel.ActiveLoadingNotifyDialogDescription =
                         this.viewModel.Translator.Translate("Message:Youtube:LoadWatchInProgress");
                    try
                    {
                        // The cancellation token is whatever the caller of the config's delegate
                        // supplies, passed straight through.
                        return this.viewModel.Context.WatchBLL.
                            LoadPlaylistsHtml(playList, cancellationToken);
                    }
                    finally
                    {
                        this.viewModel.ActiveLoadingNotifyDialogDescription = null;
                    }
                };

            // Reuses or creates the playlist callback under a lock on the callback list, then
            // fills the playlist items.
            System.Action<YoutubeWatch> fillPlaylist =
                watchModel =>
                {
                    this.viewModel.ActiveLoadingNotifyDialogDescription =
                         this.viewModel.Translator.Translate("Message:Youtube:LoadWatchInProgress");

                    try
                    {
                        // The search, the Add and FillPlayListItems all run under this lock. So
                        // two fills through this code for one watch cannot both add a callback.
                        lock (this.viewModel.Context.YoutubeWatchPlayListCallbacks)
                        {
                            // Matching uses StringComparison.InvariantCulture on
                            // ParentModel.ItemId. The cast means every entry of the list must be a
                            // YoutubeWatchPlayListCallback, or InvalidCastException is thrown.
                            var callback =
                                   this.viewModel.Context.YoutubeWatchPlayListCallbacks.FirstOrDefault(
                                        (c) =>
                                            ((YoutubeWatchPlayListCallback)c).ParentModel.ItemId.Equals(
                                                watchModel.ItemId,
                                                StringComparison.InvariantCulture));

                            // A callback is created only when none has this watch's ItemId, so
                            // repeated opens of one watch share one callback.
                            if (callback == null)
                            {
                                callback =
                                     new YoutubeWatchPlayListCallback()
                                     {
                                         ParentModel = watchModel
                                     };

                                this.viewModel.Context.YoutubeWatchPlayListCallbacks.Add(
                                    (WatchPlayListCallback)callback);
                            }

                            // A reused callback keeps its ParentModel but takes the current
                            // watch's name.
                            callback.Name =
                                 watchModel.Name;

                            this.viewModel.Context.WatchBLL.
                                FillPlayListItems((YoutubeWatchPlayListCallback)callback,
                                                        watchModel, false, true);
                        }
                    }
                    finally
                    {
                        this.viewModel.ActiveLoadingNotifyDialogDescription = null;
                    }
                };

            // The arguments follow the constructor's order: HTML loader, playlist filler, player
            // action, then the watch view model, which may be null.
            WatchListConfig config =
                new YoutubeWatchListConfig(youtubePlayList,
                                                     fillPlaylist,
                                                     action,
                                                     watchViewModel);

            // The dialog is prepared here as Info, Medium, Information icon and OK, but it is
            // shown only from the catch.
            var validationDialog =
                base.viewModel.Context.MessageDialog.CreateDialogType();

            validationDialog.Type = MessageDialogType.EnumType.Info;
            validationDialog.Severity = MessageDialogType.EnumSeverity.Medium;
            validationDialog.Icon = MessageDialogType.EnumIcon.Information;
            validationDialog.Buttons = MessageDialogType.EnumButtons.Ok;

            try
            {
                // OpenIM opens a single item. OpenPGP and OpenPGI open a playlist item. Any other
                // state opens nothing.
                switch (viewModel.SecondaryWindowState)
                {
                    case EnumSecondaryWindowState.OpenIM:
                        // Both branches pass the same five-element array: view model, player
                        // control (null if ActiveWatchPlayerControl is no PlayerControl), config,
                        // active watch and true. Only the callback and the operation differ.
                        YoutubeWatchListCommandExtentions.Callbacks.OpenWatchItem(
                            new object[] {
                            base.viewModel,
                            viewModel.ActiveWatchPlayerControl as PlayerControl
                            , config
                            , base.viewModel.ActiveWatch
                            , true }
                            , ViewCommandExtention.CommandOperations.OpenWatchItem);
                        break;

                    case EnumSecondaryWindowState.OpenPGP:
                    case EnumSecondaryWindowState.OpenPGI:
                        YoutubeWatchListCommandExtentions.Callbacks.OpenWatchPlayListItem(
                            new object[] {
                            base.viewModel,
                            viewModel.ActiveWatchPlayerControl as PlayerControl,
                            config,
                            base.viewModel.ActiveWatch,
                            true }
                            , ViewCommandExtention.CommandOperations.OpenWatchPlayListItem);
                        break;

                    default:
                        unsubscribe();
                        break;
                }
            }
            catch (Exception exception)
            {
                unsubscribe();

                // Every failure shows the dialog; an IndexOutOfRangeException makes it an error,
                // any other leaves it the information dialog made above.
                if (exception is IndexOutOfRangeException)
                {
                    // In the error case the button turns from OK to Cancel, and type, severity and
                    // icon become Error, High and Error.
                    validationDialog.Buttons = MessageDialogType.EnumButtons.Cancel;

                    validationDialog.Type = MessageDialogType.EnumType.Error;
                    validationDialog.Severity = MessageDialogType.EnumSeverity.High;
                    validationDialog.Icon = MessageDialogType.EnumIcon.Error;
                }

                // Both dialog kinds use the same message key, with the exception wrapped under
                // ERROR_FAIL_WATCH_PLAYING.
                base.viewModel.Context.MessageDialog.ShowDialog(
                    PathProvider.MessageDialogMain,
                    validationDialog,
                    base.viewModel.Translator.Translate("Message:Youtube:PlayerWatchError"),
                    Exceptional.Create(ErrorHandlingProvider.ERROR_FAIL_WATCH_PLAYING, exception));
            }
        }

        /// <summary>
        /// Copies the new item's fields into the active watch view model under its lock. The
        /// argument must be a WatchViewModelCollectionItem.
        /// </summary>
        private void ChangedActiveWatchItem(object newActiveWatchItem)
        {
            // ActiveWatch is read again rather than the instance that was subscribed, so the
            // fields go to whichever watch is active when the event fires.
            var watchViewModel =
                 this.viewModel.ActiveWatch as YoutubeWatchViewModel;

            if (watchViewModel != null)
            {
                // This is read before the lock. A null argument passes the cast and then throws
                // NullReferenceException at .Model.
                var newItem =
                     ((WatchViewModelCollectionItem)newActiveWatchItem).Model;

                lock (watchViewModel)
                {
                    watchViewModel.Image = newItem.ImageTitle;
                    watchViewModel.Title.Content = newItem.Title;
                    watchViewModel.Duration = newItem.Duration;
                    watchViewModel.ViewCount.Content = newItem.ViewCount;
                    watchViewModel.Author.Content = newItem.Author;
                    // The visible count is computed from the current template description, not
                    // from newItem.Description.
                    watchViewModel.TemplateDescription.VisibileCount =
                        YoutubeWatchViewCommand.CalculateVisibleSize(
                            watchViewModel.TemplateDescription.Description);
                    watchViewModel.Description = newItem.Description;
                    watchViewModel.ParentId = newItem.ParentId;
                }
            }
        }
    }

}
