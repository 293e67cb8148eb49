/*
 * Runs a search from the channel, watch and free-text boxes. IsItNewFilters compares each box with
 * the stored search model, copies the model's values into the boxes, and realigns both hint lists.
 * On any change it reparses the text and marks the model changed. Execute then either replays the
 * hint list commands for the task parameter, or resets the search to default filters. If the
 * parsed model has an error, it shows it in an info dialog and stops. Otherwise it applies the
 * watch filters, updates the result count, and refreshes the generation-part fields after a
 * change. Finally it loads watches when a change was found and the watch box holds text.
 */
namespace TORMENEX.VideoDownloader.Commands.Youtube
{
    using TORMENEX.Common.Tremble;
    using TORMENEX.Common.Tremble.Extensions;
    using TORMENEX.GUI.Dialogs;
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.GUI.ViewModels.Collection;
    using TORMENEX.VideoDownloader.BLL.HintLists;
    using TORMENEX.VideoDownloader.BLL.Youtube;
    using TORMENEX.VideoDownloader.Commands;
    using TORMENEX.VideoDownloader.Commands.Youtube.Abstract;
    using TORMENEX.VideoDownloader.Commands.Youtube.HintLists;
    using TORMENEX.VideoDownloader.Common;
    using TORMENEX.VideoDownloader.Common.Providers;
    using TORMENEX.VideoDownloader.Common.Providers.Dialogs;
    using TORMENEX.VideoDownloader.GUI;
    using TORMENEX.VideoDownloader.GUI.Views.Main;
    using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
    using TORMENEX.VideoDownloader.Model.Providers;
    using TORMENEX.VideoDownloader.ViewModels.Dialogs;
    using TORMENEX.VideoDownloader.ViewModels.Youtube;
    using System;
    using System.Linq;

    public class YoutubeSearchCommand : BaseYoutubeCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute()
        {
            this.Execute(null);
        }

        /// <summary>
        /// The info dialog type is set up front but is used only for the parse-error dialog.
        /// </summary>
        public override void Execute(object parameter)
        {
            var dialogType =
                 this.viewModel.Context.MessageDialog.CreateDialogType();

            dialogType.Type = MessageDialogType.EnumType.Info;
            dialogType.Severity = MessageDialogType.EnumSeverity.Medium;
            dialogType.Icon = MessageDialogType.EnumIcon.Information;
            dialogType.Buttons = MessageDialogType.EnumButtons.Ok;

            // IsItNewFilters sets mustLoadWatches true exactly when it reports a change, so it
            // stays false on the else branch.
            bool mustLoadWatches = false;

            bool wasChannelChanged;
            bool wasSelectedWatchHintItemChanged;

            /* Getting changes of the last Executing */
            if (this.IsItNewFilters(out mustLoadWatches,
                out wasChannelChanged,
                out wasSelectedWatchHintItemChanged))
            {
                var youtubeTask = YoutubeCommandsTask.GetYoutubeTask();

                // With no parameter given, the current Youtube task's parameter is used.
                if (parameter == null)
                {
                    parameter = youtubeTask.TaskParameter;
                }

                if (parameter != null)
                {
                    /*For cover cases when hintListOfChannels or hintListForWatches executed as last interacting 
                     *object (certain need or just mouse click on at any place on form). 
                     *Execute is here for case when user entered new text and push search without pressing some dropdown item*/
                    WatchHintListCommand.ExecuteWatchHintListForChannels(
                        parameter,
                        this.viewModel.Channel,
                        wasSelectedWatchHintItemChanged);

                    // The channel hint call gets the watch box's selection flag, and the watch
                    // hint call gets the channel flag, so each call receives the change flag of
                    // the other box.
                    WatchHintListCommand.ExecuteWatchHintListForWatch(
                        parameter,
                        this.viewModel.Watch,
                        wasChannelChanged);
                    /*No filters. Simple search with default filters*/
                }
                else
                {
                    // With no parameter at all, the search falls back to defaults. The text is
                    // parsed, the current model cleaned, its generation part set to
                    // DataProvider.GenerationPart, and the watches reloaded.
                    this.viewModel.Context.FilterSearchProvider.ParseText();

                    this.viewModel.Context.FilterSearchProvider.CurrentSearchModel.Clean();

                    this.viewModel.Context.FilterSearchProvider.CurrentSearchModel.GenerationPart.Value = DataProvider.GenerationPart;

                    this.viewModel.Context.WatchBLL.ReloadWatches();
                }
            }
            else
            {
                // Without a change the text is still parsed, and the two flags from IsItNewFilters
                // are overridden with false.
                this.viewModel.Context.FilterSearchProvider.ParseText();

                wasChannelChanged = false;
                wasSelectedWatchHintItemChanged = false;
            }

            // WasModelChanged is read and reset together, so the generation-part block below runs
            // once per change that IsItNewFilters marks.
            bool wasModelChanged = this.viewModel.Context.FilterSearchProvider.WasModelChanged;
            this.viewModel.Context.FilterSearchProvider.WasModelChanged = false;

            // A parse error ends the search after the dialog: no filters are applied, no counts
            // are updated and no watches are loaded.
            if (this.viewModel.Context.FilterSearchProvider.CurrentSearchModel.Error.HasValue)
            {
                this.viewModel.Context.MessageDialog.ShowDialog(
                    PathProvider.MessageDialogMain,
                    dialogType,
                    this.viewModel.Context.FilterSearchProvider.CurrentSearchModel.ErrorMessage.Value, null);

                return;
            }

            // The number of applied watch filters is written into ResultsHintTextBox.
            var resultFiltersCount =
                HintListFilterApplyer.ApplyFilterForWatches(this.viewModel);

            YoutubeCommandsTask.UpdateResultFilterCount(
                resultFiltersCount,
                this.viewModel.ResultsHintTextBox);

            // Each generation-part piece shows either its formatted value or NotSpecific. Each
            // NotSpecific case also overwrites SearchModel.GenerationPart.Value, in the order
            // found-last, found-between, generation, under, over, so the last missing piece wins.
            // Example: with only generation and over missing, the value ends as the Over string.
            if (wasModelChanged)
            {
                var generationPartModel =
                     GenerationPart.Parse(
                            this.viewModel.Context.FilterSearchProvider.CurrentSearchModel.GenerationPart.Value);

                if (generationPartModel != null)
                {
                    if (generationPartModel.FoundLast.HasValue)
                    {
                        this.viewModel.FilterGenerationPartFoundWatch = generationPartModel.ValueToString(GenerationPart.EnumSourceFilter.FoundLast, true);
                    }
                    else
                    {
                        this.viewModel.FilterGenerationPartFoundWatch = DataPresenterProvider.NotSpecific;
                        this.viewModel.Context.FilterSearchProvider.SearchModel.GenerationPart.Value = null;
                    }

                    // The range counts as present when either end has a value, and both end fields
                    // are then formatted, including the missing end.
                    if (generationPartModel.FoundBeetween.Start.HasValue ||
                        generationPartModel.FoundBeetween.End.HasValue)
                    {
                        this.viewModel.FilterGenerationPartFoundBetweenStart =
                            generationPartModel.ValueToString(GenerationPart.EnumSourceFilter.FoundBetweenStart, true);

                        this.viewModel.FilterGenerationPartFoundBetweenEnd =
                            generationPartModel.ValueToString(GenerationPart.EnumSourceFilter.FoundBetweenEnd, true);
                    }
                    else
                    {
                        this.viewModel.FilterGenerationPartFoundBetweenStart =
                        this.viewModel.FilterGenerationPartFoundBetweenEnd =
                        DataPresenterProvider.NotSpecific;

                        this.viewModel.Context.FilterSearchProvider.SearchModel.GenerationPart.Value =
                         generationPartModel.ValueToString(GenerationPart.EnumSourceFilter.FoundBetweenStart)
                         + " " +
                         generationPartModel.ValueToString(GenerationPart.EnumSourceFilter.FoundBetweenEnd);
                    }

                    // An index-0 value equal to ModelGenerationPartInvalidValue is treated as
                    // unset; under and over use the same test.
                    if (generationPartModel.Generation[0] != DataPresenterProvider.ModelGenerationPartInvalidValue)
                    {
                        this.viewModel.FilterGenerationPartGeneration = generationPartModel.ValueToString(GenerationPart.EnumSourceFilter.Generation, true);
                    }
                    else
                    {
                        this.viewModel.FilterGenerationPartGeneration = DataPresenterProvider.NotSpecific;
                        this.viewModel.Context.FilterSearchProvider.SearchModel.GenerationPart.Value =
                        generationPartModel.ValueToString(GenerationPart.EnumSourceFilter.Generation);
                    }

                    if (generationPartModel.UnderGeneration[0] != DataPresenterProvider.ModelGenerationPartInvalidValue)
                    {
                        this.viewModel.FilterGenerationPartGenerationUnder = generationPartModel.ValueToString(GenerationPart.EnumSourceFilter.Under, true);
                    }
                    else
                    {
                        this.viewModel.FilterGenerationPartGenerationUnder = DataPresenterProvider.NotSpecific;
                        this.viewModel.Context.FilterSearchProvider.SearchModel.GenerationPart.Value = generationPartModel.ValueToString(GenerationPart.EnumSourceFilter.Under);
                    }

                    if (generationPartModel.OverGeneration[0] != DataPresenterProvider.ModelGenerationPartInvalidValue)
                    {
                        this.viewModel.FilterGenerationPartGenerationOver = generationPartModel.ValueToString(GenerationPart.EnumSourceFilter.Over, true);
                    }
                    else
                    {
                        this.viewModel.FilterGenerationPartGenerationOver = DataPresenterProvider.NotSpecific;
                        this.viewModel.Context.FilterSearchProvider.SearchModel.GenerationPart.Value = generationPartModel.ValueToString(GenerationPart.EnumSourceFilter.Over);
                    }
                }
            }

            // Watches load only after a detected change, and only when the watch box exists and
            // has non-blank text.
            if (mustLoadWatches && this.viewModel.Watch != null && !String.IsNullOrWhiteSpace(this.viewModel.Watch.Text))
            {
                ExecuteCommand(YoutubeLoadWatchesCommand.CommandName, parameter);
            }
        }

        public override void Cancel()
        {

        }

        /// <summary>
        /// Runs both hint list commands, channels first, only when no parameters are given.
        /// </summary>
        private void LoadHintList(object parameters)
        {
            if (parameters == null)
            {
                ExecuteCommand(YoutubeLoadHintListForChannelsCommand.CommandName);
                ExecuteCommand(YoutubeLoadHintListForWatchesCommand.CommandName);
            }
        }

        /// <summary>
        /// Compares the three boxes with the search model and records per-box text and selection
        /// flags on FilterSearchProvider. It returns whether a search has to run; the same value
        /// goes into mustLoadWatches.
        /// </summary>
        private bool IsItNewFilters(out bool mustLoadWatches,
                                    out bool wasChannelChanged,
                                    out bool wasWatchHintChanged)
        {
            // The channel and watch boxes are compared with the selection check on, and their
            // flags are written straight into FilterSearchProvider's fields.
            wasChannelChanged =
                 this.WasChangeYoutubeSearchViewModelAndAssign(
                    StringProvider.EnumYoutubeHint.Channel,
                    this.viewModel.Channel,
                    this.viewModel.Context.FilterSearchProvider.SearchModel.Channel,

                    out this.viewModel.Context.FilterSearchProvider.WasTextChangedChannel,
                    out this.viewModel.Context.FilterSearchProvider.WasSelectedItemChangedChannel);

            wasWatchHintChanged =
                this.WasChangeYoutubeSearchViewModelAndAssign(
                    StringProvider.EnumYoutubeHint.Watch,
                    this.viewModel.Watch,
                    this.viewModel.Context.FilterSearchProvider.SearchModel.Watch,

                    out this.viewModel.Context.FilterSearchProvider.WasTextChangedWatch,
                    out this.viewModel.Context.FilterSearchProvider.WasSelectedItemChangedWatch);

            // The watch box is traced again against the model's Channel part, without the
            // selection check. A difference found there counts as a channel change and raises both
            // channel flags. The next trace does the same for the Watch part.
            var wasChannelChangedInWatchHint =
                 this.TraceChangedFilterAndAssignToModel(
                        this.viewModel.Watch,
                        this.viewModel.Context.FilterSearchProvider.SearchModel.Channel,
                        false,
                        StringProvider.EnumYoutubeHint.Channel);

            wasChannelChanged |= wasChannelChangedInWatchHint;

            this.viewModel.Context.FilterSearchProvider.WasTextChangedChannel |= wasChannelChangedInWatchHint;

            var wasWatchHintChangedInWatchHint =
                this.TraceChangedFilterAndAssignToModel(
                       this.viewModel.Watch,
                       this.viewModel.Context.FilterSearchProvider.SearchModel.Watch,
                       false,
                       StringProvider.EnumYoutubeHint.Watch);

            wasWatchHintChanged |= wasWatchHintChangedInWatchHint;
            this.viewModel.Context.FilterSearchProvider.WasTextChangedWatch |= wasWatchHintChangedInWatchHint;

            if (wasChannelChangedInWatchHint)
            {
                this.viewModel.Context.FilterSearchProvider.WasSelectedItemChangedChannel = true;
            }

            if (wasWatchHintChangedInWatchHint)
            {
                this.viewModel.Context.FilterSearchProvider.WasSelectedItemChangedWatch = true;
            }

            bool wasChannelChangedInText;
            bool wasSelectedWatchHintItemChangedInText;

            // The free-text box is compared the same way. Its flags go to locals that only feed
            // wasChange.
            var textChanged =
               this.WasChangeYoutubeSearchViewModelAndAssign(
                    StringProvider.EnumYoutubeHint.Text,
                    this.viewModel.Text,
                    this.viewModel.Context.FilterSearchProvider.SearchModel.Text,
                    out wasChannelChangedInText,
                    out wasSelectedWatchHintItemChangedInText);

            // The box text is stored as the old container text and in the current model's
            // container, before the blank test below reads it.
            this.viewModel.Context.FilterSearchProvider.OldCurrentContainerText = this.viewModel.Text.Text;
            this.viewModel.Context.FilterSearchProvider.CurrentSearchModel.Container.Text.Value =
                this.viewModel.Text.Text;

            var currentTextEmpty =
                 String.IsNullOrWhiteSpace(this.viewModel.Context.FilterSearchProvider.OldCurrentContainerText);

            /*Next check operates that user search by channel but clear text. 
            *It changes nothing but need re search for that StringProvider.EnumExpectedTypes.Channel*/
            var wasChange =
                   textChanged ||
                   wasChannelChanged ||
                   wasWatchHintChanged ||
                   wasChannelChangedInText ||
                   wasSelectedWatchHintItemChangedInText ||
                   currentTextEmpty;

            // Both hint lists are brought in line with the model's channel and watch parts,
            // whether or not anything changed.
            this.AssignModelToViewModel(this.viewModel.Context.WatchBLL.WatchModels,
                                             this.viewModel.Context.FilterSearchProvider.SearchModel.Channel,
                                             this.viewModel.ChannelHintListViewModels,
                                             this.viewModel.Channel,
                                             YoutubeChannelViewModel.CreateNewCollectionItem);

            this.AssignModelToViewModel(this.viewModel.Context.WatchBLL.WatchModels,
                                             this.viewModel.Context.FilterSearchProvider.SearchModel.Watch,
                                             this.viewModel.WatchHintListViewModels,
                                             this.viewModel.Watch,
                                             YoutubeWatchViewModel.CreateNewCollectionItem);

            mustLoadWatches = false;

            // On a change the text is parsed again and WasModelChanged is set, which Execute reads
            // to refresh the generation-part fields. Otherwise the current model is cleaned.
            if (wasChange)
            {
                this.viewModel.Context.FilterSearchProvider.ParseText();
                this.viewModel.Context.FilterSearchProvider.WasModelChanged = true;

                mustLoadWatches = true;
            }
            else
            {
                this.viewModel.Context.FilterSearchProvider.CurrentSearchModel.Clean();
            }

            // Generation part, error and error message are copied from the current model into
            // SearchModel after the parse or clean, so Execute's error check and generation block
            // see them.
            this.viewModel.Context.FilterSearchProvider.SearchModel.GenerationPart.Value =
                this.viewModel.Context.FilterSearchProvider.CurrentSearchModel.GenerationPart.Value;

            this.viewModel.Context.FilterSearchProvider.SearchModel.Error.Value =
                this.viewModel.Context.FilterSearchProvider.CurrentSearchModel.Error.Value;

            this.viewModel.Context.FilterSearchProvider.SearchModel.ErrorMessage.Value =
                this.viewModel.Context.FilterSearchProvider.CurrentSearchModel.ErrorMessage.Value;

            var isFilterNull =
                 this.viewModel.Context.FilterSearchProvider.CurrentSearchModel.IsNull();

            // A current model that is not null is fed into the provider's references, the store
            // container gets WriteSearchModel(null), and the model is applied to the settings.
            if (!isFilterNull)
            {
                this.viewModel.Context.FilterSearchProvider.InputReferences(
                         this.viewModel.Context.FilterSearchProvider.CurrentSearchModel,
                         true);

                this.viewModel.Context.FilterSearchProvider.StoreContainer.WriteSearchModel(null);

                this.viewModel.Context.FilterSearchProvider.ApplySearchModelToSettings();
            }

            return wasChange;
        }

        /// <summary>
        /// wasTextChanged is set when CompalreStringsWithTail finds the model text and box text
        /// differ. wasSelectedItemChanged is set when the model has an Id that differs from the
        /// box's ItemId; a null model Id never counts. The return value comes from the trace with
        /// the selection check on.
        /// </summary>
        private bool WasChangeYoutubeSearchViewModelAndAssign(string description,
                                                              YoutubeSearchTextViewModel youtubeSearchTextViewModel,
                                                              YoutubeSearchFilter youtubeSearchFilter,
                                                              out bool wasTextChanged,
                                                              out bool wasSelectedItemChanged)
        {
            wasTextChanged =
                !StringProvider.CompalreStringsWithTail(youtubeSearchFilter.Text.Value, youtubeSearchTextViewModel.Text);

            wasSelectedItemChanged = (youtubeSearchFilter.Id.Value == null) ?
                                        false :
                                        !youtubeSearchFilter.Id.Value.Equals(youtubeSearchTextViewModel.ItemId);

            return this.TraceChangedFilterAndAssignToModel(youtubeSearchTextViewModel,
                                                           youtubeSearchFilter,
                                                           true,
                                                           description);
        }

        /// <summary>
        /// Reports a change when the box is marked IsChanged, its text differs from the model's,
        /// or, with compareSelectedItem, its ItemId differs. It then copies the model's Id, text
        /// and search type into the box. The result is decided before the copy, so it describes the
        /// box as it was. A null box gives false and copies nothing.
        /// </summary>
        private bool TraceChangedFilterAndAssignToModel(YoutubeSearchTextViewModel viewModel,
                                                            YoutubeSearchFilter model,
                                                            bool compareSelectedItem,
                                                            string description)
        {
            bool changed = false;

            if (viewModel == null)
            {
                return changed;
            }

            if (viewModel.IsChanged ||
                viewModel.Text != model.Text.Value ||
                (compareSelectedItem && (viewModel.ItemId != model.Id.Value)))
            {
                changed = true;

            }

            if (viewModel.ItemId != model.Id.Value)
            {
                viewModel.ItemId = model.Id.Value;
                // This method only raises IsChanged and never clears it; copying a null Id leaves
                // the flag as it was.
                viewModel.IsChanged |= viewModel.ItemId != null;
            }

            // The copied text is extended. A non-empty text that does not end in QuotationTail,
            // with a non-empty VerbFor(), gets QuotationTail and a space; any other non-empty text
            // gets a space; null or empty becomes empty. VerbFor(), a space and Quotation then
            // follow. Example: "cats" with verb V becomes "cats" + QuotationTail + " " + V + " " +
            // Quotation.
            if (viewModel.Text != model.Text.Value)
            {
                viewModel.Text = model.Text.Value;
                // IsChanged is raised when the copied text is null or contains no QuotationTail.
                viewModel.IsChanged |= viewModel.Text == null || !viewModel.Text.Contains(StringProvider.QuotationTail);

                if (viewModel.Text != null && viewModel.Text.Length > 0)
                {
                    if (!viewModel.Text.EndsWith(StringProvider.QuotationTail) &&
                        viewModel.VerbFor().Length > 0)
                    {
                        viewModel.Text += StringProvider.QuotationTail + " ";
                    }
                    else
                    {
                        viewModel.Text += " ";
                    }
                }
                else
                {
                    viewModel.Text = "";
                }

                viewModel.Text += viewModel.VerbFor() + " " + StringProvider.Quotation;
            }

            // Copying the search type raises IsChanged unless the new value is
            // EnumOperatorIs.Null.
            if (viewModel.Is != model.YoutubeSearchType.Value)
            {
                viewModel.Is = model.YoutubeSearchType.Value;
                viewModel.IsChanged |= viewModel.Is != StringProvider.EnumOperatorIs.Null;
            }

            return changed;
        }
    }
}
