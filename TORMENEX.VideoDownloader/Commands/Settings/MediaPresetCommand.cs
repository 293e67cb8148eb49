/*
 * Fills a preset view model either from a stored preset model or from another view model. From a
 * model, the name and flags copy across directly. Each chosen option, however, is stored as an ID,
 * and Option turns it into a list item by looking the ID up in the matching list of
 * mediaFormatsAndPresets. Both paths call BuildDescription last, so the summary is built from the
 * values just copied.
 */
namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using global::TORMENEX.GUI.ViewModels;
    using global::TORMENEX.Model.DomainModels.Abstract;
    using global::TORMENEX.Model.DomainModels.Common;
    using global::TORMENEX.Model.Media.DomainModels.SettingsParts;
    using global::TORMENEX.VideoDownloader.Abstract;
    using global::TORMENEX.VideoDownloader.ViewModels;

    /// <summary>
    /// Copies a preset from the settings model, or from another preset view model, into a preset
    /// view model.
    /// </summary>
    public static class MediaPresetCommand
    {
        /// <summary>
        /// Each option is an item over the model's option of that ID, found in mediaFormatsAndPresets.
        /// </summary>
        public static void MediaPresetModelToViewModel(MediaPresetViewModel viewModel, MediaPreset model, MediaFormatsAndPresets mediaFormatsAndPresets)
        {
            viewModel.Name = model.Name;
            viewModel.IsDefault = model.IsDefault;
            // Inverted, so a preset that is not custom shows as predefined.
            viewModel.IsItPredefinedPreset = !model.IsCustomPreset;

            viewModel.IsEnabledVideoSettings = model.IsEnabledVideoSettings;
            // If an ID is absent from its list, the option is left null instead of causing an
            // exception.
            viewModel.VideoFormatCodec = Option(mediaFormatsAndPresets.VideoFormatCodecs, model.VideoFormatCodecID);
            viewModel.VideoWidthHeight = Option(mediaFormatsAndPresets.VideoWidthHeights, model.VideoWidthHeightID);
            viewModel.VideoFrameRate = Option(mediaFormatsAndPresets.VideoFrameRates, model.VideoFrameRateID);
            viewModel.VideoBitRate = Option(mediaFormatsAndPresets.VideoBitRates, model.VideoBitRateID);
            viewModel.VideoPresetFile = Option(mediaFormatsAndPresets.VideoPresetFiles, model.VideoPresetFileID);
            viewModel.UseForWeb = model.UseForWeb;
            viewModel.VideoUseSameVideoQualityAsSource = model.VideoUseSameVideoQualityAsSource;

            viewModel.IsEnabledAudioSettings = model.IsEnabledAudioSettings;
            viewModel.AudioFormatCodec = Option(mediaFormatsAndPresets.AudioFormatCodecs, model.AudioFormatCodecID);
            viewModel.AudioChannel = Option(mediaFormatsAndPresets.AudioChannels, model.AudioChannelID);
            viewModel.AudioSampleRate = Option(mediaFormatsAndPresets.AudioSampleRates, model.AudioSampleRateID);
            viewModel.AudioBitRate = Option(mediaFormatsAndPresets.AudioBitrates, model.AudioBitRateID);
            viewModel.AudioUseSameAudioQualityAsSource = model.AudioUseSameAudioQualityAsSource;

            // Comes after every setting is assigned, so the description covers them all.
            viewModel.BuildDescription();
        }

        /// <summary>
        /// Copies the name and every setting; the options are the source's items.
        /// </summary>
        public static void MediaPresetViewModelToViewModel(MediaPresetViewModel source, MediaPresetViewModel target)
        {
            // IsDefault and IsItPredefinedPreset are not copied, so the target keeps its own
            // values for them.
            target.Name = source.Name;
            target.IsEnabledVideoSettings = source.IsEnabledVideoSettings;
            target.VideoFormatCodec = source.VideoFormatCodec;
            target.VideoWidthHeight = source.VideoWidthHeight;
            target.VideoFrameRate = source.VideoFrameRate;
            target.VideoBitRate = source.VideoBitRate;
            target.VideoPresetFile = source.VideoPresetFile;
            target.UseForWeb = source.UseForWeb;
            target.VideoUseSameVideoQualityAsSource = source.VideoUseSameVideoQualityAsSource;
            target.IsEnabledAudioSettings = source.IsEnabledAudioSettings;
            target.AudioFormatCodec = source.AudioFormatCodec;
            target.AudioChannel = source.AudioChannel;
            target.AudioSampleRate = source.AudioSampleRate;
            target.AudioBitRate = source.AudioBitRate;
            target.AudioUseSameAudioQualityAsSource = source.AudioUseSameAudioQualityAsSource;
            // Comes after every setting is assigned, so the description covers them all.
            target.BuildDescription();
        }

        private static ViewModelCollectionItem Option<T>(BaseDomainModelIDHash<T> options, string id) where T : BaseDomainModelCollectionItem
        {
            // A failed lookup returns null, and no item is made for it.
            var option = options.GetModelByID(id);
            if (option == null)
                return null;

            var item = BasePresenter.CreateViewModelCollectionItem(option);
            // Each option kind gets this description, not only preset files: its text comes from
            // the option's ID through the preset-file conversion.
            item.Description = MediaPresetViewModel.ConvertPresetFileModelDescriptionToViewModelDescription(option.ID);
            return item;
        }
    }
}
