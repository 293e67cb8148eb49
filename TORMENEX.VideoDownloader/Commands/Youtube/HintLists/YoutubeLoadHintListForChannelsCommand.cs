/*
 * Builds the channel hint list and pairs it with the watch hint list. If the watch command already
 * has a list result, its own hints are taken from there. Otherwise this command writes its view
 * model to Owner.Execution and polls that queue for the watch command's latest task. The base
 * step's channel hints are filtered with HintListFilterApplier, and the watch hints are kept only
 * when their channel is among the filtered channel hints. Both lists are returned in a two-item
 * list, channel hints first. When no watch result was found at the start, a pending rebuild of the
 * watch list is also queued.
 */
namespace TORMENEX.VideoDownloader.Commands.Youtube.HintLists
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.BLL.HintLists;
    using TORMENEX.VideoDownloader.BLL.Youtube;
    using TORMENEX.VideoDownloader.Common;
    using TORMENEX.VideoDownloader.Common.Providers;
    using TORMENEX.VideoDownloader.Common.Providers.Dialogs;
    using TORMENEX.VideoDownloader.Model.DomainModels.Channel;
    using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
    using TORMENEX.VideoDownloader.ViewModels.Youtube;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using TORMENEX.VideoDownloader.GUI;

    public class YoutubeLoadHintListForChannelsCommand : YoutubeLoadHintListBaseCommand
    {
        protected override object TrembleTaskBeginExecute(
            CancellationToken cancellationToken,
            object parameters)
        {
            if (this.LoadingDialog == null)
            {
                return null;
            }

            /*Getting changes in new hint list*/
            ViewModelCollection collectionViewModel =
                    base.TrembleTaskBeginExecute(cancellationToken, parameters) as ViewModelCollection;

            // OwnHints gives null while the watch task has no list result yet. In that case this
            // command counts as running first and waits below.
            ViewModelCollection watchHintLists =
                 this.Owner.Watch.TrembleTask != null ?
                 this.OwnHints(this.Owner.Watch.TrembleTask.Result) : null;

            /*By default channel executed before watch*/
            bool runsFirst = watchHintLists == null;

            if (runsFirst)
            {
                var youtubeTask = 
                    this.Owner.Execution.Write(this.viewModel);

                var tasks = youtubeTask.Tasks;

                // Loops until the latest watch-command task in the queue has a list result, or
                // until cancellation is requested. The lock on tasks holds the queue steady during
                // each search. When cancelled, watchHintLists stays null.
                while (watchHintLists == null && !cancellationToken.IsCancellationRequested)
                {
                    lock (tasks)
                    {
                        var task = 
                            tasks.LastOrDefault(t => 
                                t.Method == YoutubeLoadHintListForWatchesCommand.CommandName);

                        if (task != null)
                        {
                            watchHintLists =
                                task.TrembleTask != null ? 
                                this.OwnHints(task.TrembleTask.Result) : null;
                        }
                    }
                }
            }

            /*Rebuilding new hint list according first string of text*/
            this.Owner.Context.FilterSearchProvider.GetTextTail();

            // The applier gets the base step's channel hints and the owner's Watch, and null as
            // its last argument.
            var hintListFilterApplier =
                 new HintListFilterApplier(
                        this.Owner,
                        this.Owner.Context.FilterSearchProvider.SearchModel,
                        collectionViewModel,
                        this.Owner.Context.WatchBLL.WatchModels,
                        this.Owner.Watch,
                        null);

            // resultHintList is the channel hint list after the search model's Channel filter is
            // applied.
            var resultHintList = hintListFilterApplier.ApplyFilterForChannel(this.Owner.Context.FilterSearchProvider.SearchModel.Channel);

            /*The source of watch hint list will be updated after channel hint list updating*/
            // No watch hints, when the wait for them was cancelled.
            var resultWatchItemsHint =
                            watchHintLists == null ? 
                                null : 
                                watchHintLists.Where(i =>
                                {
                                    // A watch hint is kept if it is not a channel view model, or
                                    // if some filtered channel hint has the same ItemId. A
                                    // filtered item that is not a channel view model counts as a
                                    // match for every watch hint. Example: a watch hint for
                                    // channel X stays if resultHintList holds a channel with
                                    // ItemId X or any non-channel item. Where is lazy, so this
                                    // test runs each time the list is enumerated.
                                    YoutubeChannelViewModel viewModelChannel = 
                                        i.Implementer as YoutubeChannelViewModel;

                                    if (viewModelChannel != null)
                                    {
                                        return resultHintList.FirstOrDefault(i1 =>
                                        {
                                            YoutubeChannelViewModel viewModelChannel1 =
                                                i1.Implementer as YoutubeChannelViewModel;
                                            
                                            if (viewModelChannel1 != null)
                                            {
                                                return viewModelChannel1.ItemId.Equals(viewModelChannel.ItemId);
                                            }

                                            return true;
                                        }) != null;
                                    }

                                    return true;
                                });

            // Index 0 is what OwnHints reads back as this command's hints. Index 1 is the paired
            // watch list.
            var results = new List<object>{ resultHintList,
                                            resultWatchItemsHint };

            // The pending action is queued under the watch hint command's name. When it runs, it
            // points the applier at the owner's current Watch, applies the search model's Watch
            // filter, sorts, and stores the result in results[1].
            if (runsFirst)
            {
                /*We don't need update from here. The next command will be executed after quit from the current but update is needed. 
            * If we will do it here we will reload our time the previous hint list*/
                this.Owner.Execution.WritePending(
                    this.GetType().ToString(),
                    () =>
                    {
                        hintListFilterApplier.Watch =
                            this.Owner.Watch;

                        var resultHintListForWithWatches =
                            hintListFilterApplier.ApplyFilterForWatch(this.Owner.Context.FilterSearchProvider.SearchModel.Watch);

                        if (runsFirst)
                        {
                            watchHintLists =
                                    new ViewModelCollection(
                                    this.viewModel,
                                    resultHintListForWithWatches);

                            this.SortResults(watchHintLists);
                            // results is the list returned below, so a holder of it sees index 1
                            // replaced once the pending action has run.
                            results[1] = watchHintLists;
                        }
                    },
                    WatchHintListCommand.CommandName);
            }

            return results;
        }
    }
}
