/*
 * Base for the video-site commands: it holds the YoutubeViewModel they act on and shared helpers
 * over the watch domain models. FindYoutubeWatch and FindYoutubeWatches look models up by id.
 * AssignViewModelToModel copies a search box's text and id into a search filter.
 * AssignModelToViewModel goes the other way: it rebuilds a hint list from a model collection and
 * writes the matched id back into the box inside an Invoke on SyncRoot.
 * FillViewModelFiltersFromModelFilters copies the domain-side filter state of the watch view
 * models into their view-model hints.
 */
namespace TORMENEX.VideoDownloader.Commands.Youtube.Abstract
{
    using TORMENEX.Common.Tremble.Extensions;
    using TORMENEX.GUI.Messaging;
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.GUI.ViewModels.Collection;
    using TORMENEX.Model.DomainModels.Abstract;
    using TORMENEX.Model.DomainModels.Common;
    using TORMENEX.VideoDownloader.Abstract;
    using TORMENEX.VideoDownloader.BLL.HintLists;
    using TORMENEX.VideoDownloader.Commands;
    using TORMENEX.VideoDownloader.Common;
    using TORMENEX.VideoDownloader.Common.ExceptionHandling;
    using TORMENEX.VideoDownloader.GUI;
    using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
    using TORMENEX.VideoDownloader.ViewModels;
    using TORMENEX.VideoDownloader.ViewModels.Youtube;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public abstract class BaseYoutubeCommand : BaseCommand
    {
        /// <summary>
        /// Derived commands set this. Every helper except AssignViewModelToModel reads it, so it
        /// must be set before those are called. In both Assign methods a parameter named viewModel
        /// hides it, and only this.viewModel reaches the property.
        /// </summary>
        protected YoutubeViewModel viewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the model only when its runtime type is exactly YoutubeWatch, and null for
        /// subtypes. Find must not return null.
        /// </summary>
        protected TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts.YoutubeWatch
            FindYoutubeWatch(YoutubeWatchViewModel watchViewModel)
        {
            // Find's result is dereferenced by the type check below, so an id Find cannot resolve
            // ends in a NullReferenceException.
            var model = this.viewModel.Context.WatchBLL.WatchItemProvider.Find(watchViewModel.ItemId);

            // The instance exists only to supply the exact YoutubeWatch Type for the comparison.
            var blindModel =
                 new TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts.YoutubeWatch();

            return (blindModel.GetType() ==
                    model.GetType()) ? model as TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts.YoutubeWatch :
                                          null;
        }

        /// <summary>
        /// Ids are matched ordinally. Items that are not YoutubeWatch appear as null entries in the
        /// array.
        /// </summary>
        protected TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts.YoutubeWatch[]
            FindYoutubeWatches(IEnumerable<string> ids)
        {
            // Results follow the order of WatchModels.Collection, not of ids. An id listed twice
            // still yields its model once, and an id with no model adds nothing, so the array can
            // be shorter than ids. ids is enumerated once per model.
            return (from m in

           this.viewModel.Context.WatchBLL.WatchModels.Collection
                   where ids.Contains(m.ItemId, StringComparer.InvariantCulture)
                   select m as
                          TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts.YoutubeWatch).ToArray();
        }

        /// <summary>
        /// Copies HadChanges and ResultCount, then sets Is, Text and ItemId on each hint whose
        /// filter is filled and has output.
        /// </summary>
        protected void FillViewModelFiltersFromModelFilters()
        {
            // Both casts need ViewModelWatches to be a WatchViewModels; any other type throws
            // InvalidCastException.
            var filters =
                   ((WatchViewModels)this.viewModel.ViewModelWatches).DomainModelFilters;

            var hintLists =
                ((WatchViewModels)this.viewModel.ViewModelWatches).ViewModelFilters;

            // The change flag and the result count are copied whether or not any hint qualifies in
            // the loop below.
            hintLists.Filters.HadChanges =
                filters.Filters.HadChanges;

            hintLists.Filters.ResultCount =
                filters.Filters.ResultCount;
            
            foreach (var hint in hintLists)
            {
                // The filter is found by the hint's implementer collection and dereferenced at
                // once, so each hint's collection needs a filter.
                var filter = filters[hint.ImplementerType.Collection];

                if (filter.IsFilled && filter.Output != null)
                {
                    // The cast requires every filled filter with output to be a
                    // BaseYoutubeSearchFilter.
                    hint.Is = ((BaseYoutubeSearchFilter)filter).YoutubeSearchType.Value;
                    hint.Text = filter.Output.Text.Value;
                    hint.ItemId = filter.Output.Id.Value;

                    // The hint list found for this hint's id and collection gets the list-wide
                    // hintLists.Is as its Where, not the per-hint Is set just above.
                    YoutubeCommandsTask.GetHintListViewModelForSearch(
                        this.viewModel
                        , this.viewModel.ViewModelWatches.GetViewModelForFilter(hint.ItemId)
                        , hint.ImplementerType.Collection).Where = hintLists.Is;
                }
            }
        }

        /// <summary>
        /// Always copies the text into the filter. The id is resolved only when there is a
        /// collection, an Id holder and non-empty text. With no match, the box's id is kept.
        /// </summary>
        protected void AssignViewModelToModel<T>(YoutubeSearchTextViewModel viewModel,
                                                    BaseDomainModelCollection<T> collection,
                                                    YoutubeSearchFilter filter)
                       where T : BaseDomainModelCollectionItem

        {
            // Without a filter, nothing is written, not even the text.
            if (filter == null)
            {
                return;
            }

            // The text is written before the collection check, so a null collection still updates
            // the filter text.
            filter.Text.Value = viewModel.Text;

            if (collection == null)
            {
                return;
            }

            // A filter with no Id holder only takes the text.
            if (filter.Id != null)
            {
                if (filter.Text.Value != null &&
                    filter.Text.Value.Length > 0)
                {
                    // The lookup key is the box's ItemId, not its text. A null ItemId matches
                    // nothing, because the predicate requires s != null.
                    var resultItem =
                          collection.FirstOrDefault(viewModel.ItemId,
                                                       (item, s) => s != null && s.Equals(item.ItemId),
                                                       null);

                    if (resultItem != null)
                    {
                        var sameItem = viewModel.ItemId == resultItem.ItemId;

                        filter.ItemIdSameAsVerb =
                         sameItem ? StringProvider.EnumState.Valid :
                                      StringProvider.EnumState.Invalid;

                        filter.Id.Value =
                         sameItem ? viewModel.ItemId :
                                      null;
                    }
                    else
                    {
                        // The filter then holds an id that no item of the collection has.
                        filter.Id.Value =
                           viewModel.ItemId;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from models matching the filter: all of them when Where is empty,
        /// otherwise the prefix matches. The UI part runs under SyncRoot.
        /// </summary>
        protected void AssignModelToViewModel<T>(BaseDomainModelCollection<T> collection,
                                                   YoutubeSearchFilter filter,
                                                   ViewModelCollection viewModelCollection,
                                                   YoutubeSearchTextViewModel viewModel,
                                                   Func<BaseDomainModelCollectionItem,
                                                   ViewModelCollectionItem> creator)
                      where T : BaseDomainModelCollectionItem
        {
            // The list is cleared before any check, so a filter that is not filled or has an
            // invalid verb leaves the hint list empty.
            viewModelCollection.Clear();

            if (filter.IsFilled && filter.IsVerbValid)
            {
                var collectionWithWhere =
                     collection.GetCollectionsWithWhere(filter, null);

                // Where only picks the branch. The prefix test itself runs on the box's Text.
                if (filter.Where == null || filter.Where.Length == 0)
                {
                    if (collectionWithWhere != null)
                    {
                        foreach (var model in collectionWithWhere)
                        {
                            var viewModelItem = creator(model);

                            if (viewModelItem != null)
                            {
                                viewModelCollection.Add(viewModelItem);
                            }
                        }
                    }
                }
                else
                {
                    var collectionSearchItems =
                        collectionWithWhere.
                            FirstOrDefaultByStartWith(
                                viewModel.Text,
                                (item, s) =>
                                {
                                    // The search range is min(lengths) characters, so the whole
                                    // text must fit inside it. SearchItem "Abcd" with text "ab"
                                    // matches (range 2, found at 0). SearchItem "a" with text "ab"
                                    // does not (range 1 is too short).
                                    return item.SearchItem.
                                        IndexOf(s,
                                                   0,
                                                   Math.Min(item.SearchItem.Length, s.Length),
                                                   StringComparison.
                                                   CurrentCultureIgnoreCase) == 0;
                                });

                    if (collectionSearchItems != null)
                    {
                        foreach (var model in collectionSearchItems)
                        {
                            // This check uses the invariant culture, while the predicate used the
                            // current culture. For "Abcd" and "ab" the substring is "Ab", which
                            // compares equal ignoring case.
                            var checkModel =
                                    model.SearchItem.Substring(0, Math.Min(model.SearchItem.Length, viewModel.Text.Length));

                            // Stops at the first non-prefix item, which relies on prefix matches
                            // coming first.
                            if (String.Compare(checkModel, viewModel.Text, StringComparison.InvariantCultureIgnoreCase) != 0)
                            {
                                break;
                            }

                            var viewModelItem = creator(model);

                            if (viewModelItem != null)
                            {
                                viewModelCollection.Add(viewModelItem);
                            }
                        }
                    }
                }
            }

            // The list is filled on the calling thread. Only the first item's selection and the id
            // write-back run inside the Invoke on SyncRoot.
            ApplicationExtentions.Invoke(this.viewModel.SyncRoot,
                () =>
                {
                    // The first item's selection follows the filter's AutoComplete.
                    if (viewModelCollection.Count > 0)
                    {
                        ((BaseViewModelCollectionItem)viewModelCollection[0]).IsSelected = filter.AutoComplete;
                    }

                    // This is the same lookup as in AssignViewModelToModel, keyed by the box's
                    // ItemId, but the match's id goes back into the box. The guard reads the
                    // filter's text, not the box's.
                    if (filter.Id != null)
                    {
                        if (filter.Text.Value != null &&
                            filter.Text.Value.Length > 0)
                        {
                            var resultItem =
                                     collection.FirstOrDefault(viewModel.ItemId,
                                                               (item, s) => s != null && s.Equals(item.ItemId),
                                                           null);

                            if (resultItem != null)
                            {
                                viewModel.ItemId = resultItem.ItemId;
                            }
                        }
                    }
                });
        }
    }

}
