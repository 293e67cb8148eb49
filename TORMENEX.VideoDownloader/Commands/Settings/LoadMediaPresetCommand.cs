/*
 * Copies a stored preset into the preset dialog's view model in two stages. MediaPresetCommand
 * first copies the fields in bulk. Each option is then set to what
 * SettingsMediaPresetPresenter.FindOption returns from the matching option list the dialog holds
 * at that moment. A built-in preset also gets a read-only name.
 */
namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Commands.Youtube;
    using TORMENEX.VideoDownloader.Commands.SettingsMediaPreset.Abstract;
    using TORMENEX.VideoDownloader.Abstract;
    using TORMENEX.Common.Tremble;
    using TORMENEX.VideoDownloader.Presenters;
    using TORMENEX.VideoDownloader.ViewModels;

    /// <summary>
    /// Loads the preset given as the parameter into the preset dialog. The codec lists are filled
    /// before; each option is then chosen from its list, the codecs first, since choosing a codec
    /// refills the lists that depend on it.
    /// </summary>
    public class LoadMediaPresetCommand : BaseMediaPresetCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // A direct cast, so a parameter of any other type throws InvalidCastException rather
            // than being ignored as in the preset list commands.
            var preset = (MediaPresetViewModel)parameter;
            // Every step below reads this one local copy of the dialog view model.
            var viewModel = this.viewModel;

            MediaPresetCommand.MediaPresetViewModelToViewModel(preset, viewModel);
            // Only the user's own presets get an editable name field.
            viewModel.IsNameReadonly = preset.IsItPredefinedPreset;

            // Each option is looked up in the list the dialog holds when its line runs, so moving
            // these lines changes which list an option is searched in.
            viewModel.VideoFormatCodec = SettingsMediaPresetPresenter.FindOption(viewModel.VideoFormatCodecs, preset.VideoFormatCodec);
            viewModel.AudioFormatCodec = SettingsMediaPresetPresenter.FindOption(viewModel.AudioFormatCodecs, preset.AudioFormatCodec);
            // From here on, the lists searched may already have been refilled by the two codec
            // choices above.
            viewModel.VideoWidthHeight = SettingsMediaPresetPresenter.FindOption(viewModel.VideoWidthHeights, preset.VideoWidthHeight);
            viewModel.VideoFrameRate = SettingsMediaPresetPresenter.FindOption(viewModel.VideoFrameRates, preset.VideoFrameRate);
            viewModel.VideoBitRate = SettingsMediaPresetPresenter.FindOption(viewModel.VideoBitRates, preset.VideoBitRate);
            viewModel.VideoPresetFile = SettingsMediaPresetPresenter.FindOption(viewModel.VideoPresetFiles, preset.VideoPresetFile);
            viewModel.AudioChannel = SettingsMediaPresetPresenter.FindOption(viewModel.AudioChannels, preset.AudioChannel);
            viewModel.AudioSampleRate = SettingsMediaPresetPresenter.FindOption(viewModel.AudioSampleRates, preset.AudioSampleRate);
            viewModel.AudioBitRate = SettingsMediaPresetPresenter.FindOption(viewModel.AudioBitRates, preset.AudioBitRate);
        }

    }
}
