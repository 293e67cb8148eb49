namespace TORMENEX.VideoDownloader.Commands.Youtube.HintLists
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.BLL.HintLists;
    using TORMENEX.VideoDownloader.BLL.Youtube;
    using TORMENEX.VideoDownloader.Common;
    using TORMENEX.VideoDownloader.Common.Providers;
    using TORMENEX.VideoDownloader.Common.Providers.Dialogs;
    using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
    using TORMENEX.VideoDownloader.ViewModels.Youtube;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using TORMENEX.VideoDownloader.GUI;

    public class YoutubeLoadHintListForWatchesCommand : YoutubeLoadHintListBaseCommand
    {
        /// <summary>
        /// Mirror of the channel command. Builds the watch hints and returns them at index 0, with
        /// the channel hints at index 1.
        /// </summary>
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

            ViewModelCollection channelHintLists =
                 this.Owner.Channel.TrembleTask != null ? 
                 this.OwnHints(this.Owner.Channel.TrembleTask.Result) : null;

            /*By default channel executed before watch*/
            bool runsFirst = channelHintLists == null;

            if (runsFirst)
            {
                var youtubeTask = this.Owner.Execution.Write(this.viewModel);

                var tasks = youtubeTask.Tasks;

                while (channelHintLists == null && !cancellationToken.IsCancellationRequested)
                {
                    lock (tasks)
                    {
                        var task = tasks.LastOrDefault(t => t.Method == YoutubeLoadHintListForChannelsCommand.CommandName);

                        if (task != null)
                        {
                            channelHintLists =
                                task.TrembleTask != null ? this.OwnHints(task.TrembleTask.Result) :
                                                                                 null;
                        }
                    }
                }
            }

            /*Rebuilding new hint list according first string of text*/
            this.Owner.Context.FilterSearchProvider.GetTextTail();

            // Watch filtering uses the channel hints found above, which may be null after a
            // cancel.
            var hintListFilterApplier =
                 new HintListFilterApplier(this.Owner,
                                                this.Owner.Context.FilterSearchProvider.SearchModel,
                                                this.Owner.Context.WatchBLL.WatchModels,
                                                collectionViewModel,
                                                channelHintLists,
                                                this.viewModel.Watch,
                                                this.viewModel.Channel);

            /*The source of watch hint list will be updated after channel hint list updating*/
            var resultHintList =
                hintListFilterApplier.ApplyFilterForWatch(this.Owner.Context.FilterSearchProvider.SearchModel.Watch);

            // Index 1 is the channel list as read here. The pending rebuild replaces it later.
            var results = new List<object>{ resultHintList,
                                            channelHintLists };

            if (runsFirst)
            {

                /*We don't need update from here. The next command will be executed after quit from the current but update is needed. If we will do it here we will reload our time the previous hint list*/
                this.Owner.Execution.WritePending(
                    this.GetType().ToString(),
                    () =>
                    {
                        var resultHintListForWithChannels =
                            hintListFilterApplier.ApplyFilterForChannel(this.Owner.Context.FilterSearchProvider.SearchModel.Channel);

                        if (runsFirst)
                        {
                            channelHintLists =
                                    new ViewModelCollection(
                                    this.viewModel,
                                    resultHintListForWithChannels);

                            this.SortResults(channelHintLists);
                            results[1] = channelHintLists;
                        }
                    },
                    YoutubeLoadHintListForChannelsCommand.CommandName);
            }

            return results;

        }
    }
}
