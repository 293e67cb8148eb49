using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Ninject;
using TORMENEX.GUI;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.Helpers;
using TORMENEX.GUI.Forms;
using TORMENEX.GUI.ViewModels;
using TORMENEX.GUI.Views;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.GUI.Views;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Commands.Settings;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.VideoDownloader.ViewModels.Settings;

namespace TORMENEX.VideoDownloader.Presenters
{
    public partial class SettingsMediaPresetPresenter : BasePresenter
    {
        private SettingsMediaPresetViewModel viewModel;

        public SettingsMediaPresetPresenter(BusinessLogic businessLogic, IViewsFactory viewsFactory)
            : base(businessLogic, viewsFactory)
        {
        }

        /// <summary>
        /// Gives the preset dialog's view model its commands: Cancel loads a preset into it, OK
        /// writes it back. Choosing a codec in it refills the lists that depend on the codec.
        /// </summary>
        public void Init()
        {
            viewModel = kernel.Get<SettingsMediaPresetViewModel>();
            viewModel.OKCommand = new SaveMediaPresetCommand();
            viewModel.CancelCommand = new LoadMediaPresetCommand();
            viewModel.PropertyChanged += SettingsMediaPresetViewModel_PropertyChanged;
        }

        /// <summary>
        /// Asks for confirmation first and opens the preset dialog only on Yes. Confirming saves
        /// the preset only when its properties pass validation; otherwise the dialog closes and
        /// nothing is saved.
        /// </summary>
        public void EditOrAdd(TORMENEX.GUI.Localizator.Object title, MediaFormatViewModel mediaFormatViewModel, MediaPresetViewModel mediaPresetViewModel, bool isEditing)
        {
            if (Show(title, isEditing) == true)
            {
                InitCollections(mediaFormatViewModel, mediaPresetViewModel);

                var dialog = new DialogWindow(true, true)
                {
                    EmbeddedControl = CreateView("MediaPreset", viewModel),
                    Owner = System.Windows.Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    SizeToContent = SizeToContent.WidthAndHeight
                };
                dialog.SetValue(Window.TitleProperty, Localizator.Localizate(title));
                if (dialog.ShowDialog() == true)
                    ConfirmDialog(title, mediaFormatViewModel, mediaPresetViewModel);
                dialog.Owner = null;
            }
        }

        /// <summary>
        /// Writes the dialog into the preset, and adds a new preset to its format, when the
        /// dialog's properties pass validation.
        /// </summary>
        internal bool ConfirmDialog(TORMENEX.GUI.Localizator.Object title, MediaFormatViewModel mediaFormatViewModel, MediaPresetViewModel mediaPresetViewModel)
        {
            if (!AreCorrectPresetProperties(title, viewModel))
                return false;

            viewModel.OKCommand.Execute(mediaPresetViewModel);
            if (!mediaFormatViewModel.Presets.Contains(mediaPresetViewModel))
                mediaFormatViewModel.Presets.Add(mediaPresetViewModel);
            return true;
        }

        private bool AreCorrectPresetProperties(TORMENEX.GUI.Localizator.Object title, SettingsMediaPresetViewModel mediaPresetViewModel)
        {
            return !mediaPresetViewModel.AreRequiredFieldsNotFilled;
        }

        /// <summary>
        /// A change to a codec refills the lists that depend on that codec alone.
        /// </summary>
        private void SettingsMediaPresetViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AudioFormatCodec" ||
                e.PropertyName == "VideoFormatCodec"
                )
            {
                var audioFormatCodec = GetSelectedAudioFormatCodec();
                var videoFormatCodec = GetSelectedVideoFormatCodec();

                if (e.PropertyName == "AudioFormatCodec")
                    FillCollectionsDependentFromAudioCodec(audioFormatCodec);
                if (e.PropertyName == "VideoFormatCodec")
                    FillCollectionsDependentFromVideoCodec(videoFormatCodec);
            }
        }

        /// <summary>
        /// The isEditing flag picks the warning text: true means modifying an existing preset,
        /// false means creating one. The question is asked either way, and only OK returns true.
        /// </summary>
        private bool Show(TORMENEX.GUI.Localizator.Object title, bool isEditing)
        {
            return MessageBoxView.ShowQuestion(isEditing == true ? Localizator.CreateString("ModifyMediaPresetWarning") :
                                                                   Localizator.CreateString("CreateMediaPresetWarning"));
        }

        /// <summary>
        /// The codec lists of the format are filled before the preset is loaded, which chooses
        /// its options from them.
        /// </summary>
        internal void InitCollections(MediaFormatViewModel mediaFormatViewModel, MediaPresetViewModel mediaPresetViewModel)
        {
            var model = settingsModule.MediaFormatsAndPresets;
            var mediaFormat = model.FindFormatByID(((BaseDomainModel)mediaFormatViewModel.Value).ID);

            FillViewModelCollection(viewModel.AudioFormatCodecs, mediaFormat.AudioFormatCodecIDs, model.AudioFormatCodecs, Describe);
            FillViewModelCollection(viewModel.VideoFormatCodecs, mediaFormat.VideoFormatCodecIDs, model.VideoFormatCodecs, Describe);

            viewModel.CancelCommand.Execute(mediaPresetViewModel);
        }
        /// <summary>
        /// The codec chosen in the preset dialog, or null; the video one likewise.
        /// </summary>
        private AudioFormatCodec GetSelectedAudioFormatCodec()
        {
            return viewModel.AudioFormatCodec == null ? null : (AudioFormatCodec)viewModel.AudioFormatCodec.Value;
        }
        private VideoFormatCodec GetSelectedVideoFormatCodec()
        {
            return viewModel.VideoFormatCodec == null ? null : (VideoFormatCodec)viewModel.VideoFormatCodec.Value;
        }
        /// <summary>
        /// Each list gets the options the codec allows (none without a codec); a chosen option
        /// the list still has stays chosen, else the first is chosen (the preset file: none).
        /// </summary>
        private void FillCollectionsDependentFromAudioCodec(AudioFormatCodec audioFormatCodec)
        {
            var model = settingsModule.MediaFormatsAndPresets;
            var codec = audioFormatCodec ?? new AudioFormatCodec();

            FillViewModelCollection(viewModel.AudioChannels, codec.AudioChannelIDs, model.AudioChannels, Describe);
            FillViewModelCollection(viewModel.AudioSampleRates, codec.AudioSampleRateIDs, model.AudioSampleRates, Describe);
            FillViewModelCollection(viewModel.AudioBitRates, codec.AudioBitRateIDs, model.AudioBitrates, Describe);

            viewModel.AudioChannel = FindOption(viewModel.AudioChannels, viewModel.AudioChannel) ?? viewModel.AudioChannels.FirstOrDefault();
            viewModel.AudioSampleRate = FindOption(viewModel.AudioSampleRates, viewModel.AudioSampleRate) ?? viewModel.AudioSampleRates.FirstOrDefault();
            viewModel.AudioBitRate = FindOption(viewModel.AudioBitRates, viewModel.AudioBitRate) ?? viewModel.AudioBitRates.FirstOrDefault();
        }
        private void FillCollectionsDependentFromVideoCodec(VideoFormatCodec videoFormatCodec)
        {
            var model = settingsModule.MediaFormatsAndPresets;
            var codec = videoFormatCodec ?? new VideoFormatCodec();

            FillViewModelCollection(viewModel.VideoWidthHeights, codec.VideoWidthHeightsIDs, model.VideoWidthHeights, Describe);
            FillViewModelCollection(viewModel.VideoFrameRates, codec.VideoFrameRateIDs, model.VideoFrameRates, Describe);
            FillViewModelCollection(viewModel.VideoBitRates, codec.VideoBitRateIDs, model.VideoBitRates, Describe);
            FillViewModelCollection(viewModel.VideoPresetFiles, codec.VideoPresetFileIDs, model.VideoPresetFiles, Describe);

            viewModel.VideoWidthHeight = FindOption(viewModel.VideoWidthHeights, viewModel.VideoWidthHeight) ?? viewModel.VideoWidthHeights.FirstOrDefault();
            viewModel.VideoFrameRate = FindOption(viewModel.VideoFrameRates, viewModel.VideoFrameRate) ?? viewModel.VideoFrameRates.FirstOrDefault();
            viewModel.VideoBitRate = FindOption(viewModel.VideoBitRates, viewModel.VideoBitRate) ?? viewModel.VideoBitRates.FirstOrDefault();
            viewModel.VideoPresetFile = FindOption(viewModel.VideoPresetFiles, viewModel.VideoPresetFile);
        }

        /// <summary>
        /// The item of the list that stands for the same option as the given item, or null.
        /// </summary>
        internal static ViewModelCollectionItem FindOption(ViewModelCollection options, ViewModelCollectionItem chosen)
        {
            return chosen == null ? null : FindViewModelCollectionItemByID(options, ((BaseDomainModel)chosen.Value).ID);
        }

        private static string Describe(string id)
        {
            return MediaPresetViewModel.ConvertPresetFileModelDescriptionToViewModelDescription(id);
        }
    }
}
