namespace TORMENEX.VideoDownloader.Commands.Youtube.Abstract
{
    using Ninject;
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.Model.DomainModels.Abstract;
    using TORMENEX.Model.DomainModels.Common;
    using TORMENEX.VideoDownloader.Abstract;
    using TORMENEX.VideoDownloader.BLL;
    using TORMENEX.VideoDownloader.BLL.Modules;
    using TORMENEX.VideoDownloader.Commands;
    using TORMENEX.VideoDownloader.GUI;
    using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
    using TORMENEX.VideoDownloader.ViewModels;
    using TORMENEX.VideoDownloader.ViewModels.Youtube;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public abstract class BaseYoutubeCommand : BaseCommand
    {
        protected YoutubeViewModel viewModel
        {
            get;
            set;
        }

        /// <summary>
        /// The business layer's YouTube module, which searches the site and opens its pages.
        /// </summary>
        protected YoutubeModule youtubeModule
        {
            get;
            private set;
        }

        /// <summary>
        /// The result that the command belongs to, when it is one result's (its buttons'); the
        /// screen's commands have none.
        /// </summary>
        public YoutubeWatchViewModel WatchViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// A command works on the program's one YouTube view model and module.
        /// </summary>
        protected BaseYoutubeCommand()
        {
            this.viewModel = Connector.Kernel.Get<YoutubeViewModel>();
            this.youtubeModule = Connector.Kernel.Get<BusinessLogic>().YoutubeModule;
        }

        /// <summary>
        /// The results that the parameter names (the list's live selection), else the command's
        /// own result, else the active one (the list's selected result).
        /// </summary>
        protected IEnumerable<YoutubeWatchViewModel> SelectedWatchViewModels(object parameter)
        {
            var selection = parameter as IEnumerable;
            if (selection != null)
            {
                return selection.OfType<YoutubeWatchViewModel>().ToList();
            }

            if (this.WatchViewModel != null)
            {
                return new[] { this.WatchViewModel };
            }

            return new[] { this.viewModel.ActiveWatch.SelectedItem }.OfType<YoutubeWatchViewModel>().ToList();
        }

        /// <summary>
        /// The result's watch: the model only when its runtime type is exactly YoutubeWatch, and
        /// null for another or none.
        /// </summary>
        protected TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts.YoutubeWatch
            FindYoutubeWatch(YoutubeWatchViewModel watchViewModel)
        {
            var model = watchViewModel.Value;

            var blindModel =
                 new TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts.YoutubeWatch(null, null);

            return (model != null && blindModel.GetType() ==
                    model.GetType()) ? model as TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts.YoutubeWatch :
                                          null;
        }

        /// <summary>
        /// The last search's watches of these ids, matched ordinally.
        /// </summary>
        protected TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts.YoutubeWatch[]
            FindYoutubeWatches(IEnumerable<string> ids)
        {
            return (from m in

           this.youtubeModule.Youtube.Watches.Items
                   where ids.Contains(m.ID, StringComparer.InvariantCulture)
                   select m as
                          TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts.YoutubeWatch).ToArray();
        }

        /// <summary>
        /// Always copies the text into the filter. The id is resolved only when there is a
        /// collection and non-empty text. With no match, the box's id is kept.
        /// </summary>
        protected void AssignViewModelToModel<T>(YoutubeSearchTextViewModel viewModel,
                                                    BaseDomainModelCollection<T> collection,
                                                    YoutubeSearchFilter filter)
                       where T : BaseDomainModelCollectionItem

        {
            if (filter == null)
            {
                return;
            }

            filter.Text = viewModel.Text;

            if (collection == null)
            {
                return;
            }

            if (filter.SelectedItemID != null || viewModel.SelectedItemIDValue != null)
            {
                if (filter.Text != null &&
                    filter.Text.Length > 0)
                {
                    var resultItem =
                          collection.FindByID(viewModel.SelectedItemIDValue);

                    if (resultItem != null)
                    {
                        var sameItem = viewModel.SelectedItemIDValue == resultItem.ID;

                        filter.SelectedItemID =
                         sameItem ? viewModel.SelectedItemIDValue :
                                      null;
                    }
                    else
                    {
                        filter.SelectedItemID =
                           viewModel.SelectedItemIDValue;
                    }
                }
            }
        }
    }

}
