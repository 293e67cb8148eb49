using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.Helpers;
using TORMENEX.GUI.Interfaces;
using TORMENEX.GUI.Localizator;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.Abstract.view;
using TORMENEX.VideoDownloader.Common.Commands;
using TORMENEX.VideoDownloader.GUI.Views;
using TORMENEX.VideoDownloader.Helpers;
using TORMENEX.VideoDownloader.Helpers.Common;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.VideoDownloader.ViewModels.Settings;
using TORMENEX.VideoDownloader.GUI.Dialogs;
using TORMENEX.VideoDownloader.Helpers.UI;

namespace TORMENEX.VideoDownloader.Presenters
{
    public partial class SettingsMediaPresetPresenter : BasePresenter
    {
        /// <summary>
        /// Asks for confirmation first and opens the preset dialog only on Yes. Confirming saves
        /// the preset only when its properties pass validation; otherwise the dialog closes with
        /// false and nothing is saved.
        /// </summary>
        public void EditOrAdd(TORMENEX.GUI.Localizator.Object title, MediaFormatViewModel mediaFormatViewModel, MediaPresetViewModel mediaPresetViewModel, bool isEnabled)
        {
            ViewModel viewModel = serviceReceiver.GetService<DownloadViewModel>();
            MediaPresetView control =
                new MediaPresetView() { DataContext = mediaPresetViewModel };

            control.ConfirmDialogRequest +=
                (sender, e) =>
                {
                    if (AreCorrectPresetProperties(title, mediaPresetViewModel))
                    {
                        // The dialog result is set before saving, so the dialog is closed even if
                        // the save then throws.
                        control.DialogResult(true);
                        MediaPresetsHelper.SavePresetAndRelevantDependences(title, mediaFormatViewModel, mediaPresetViewModel);

                        return;
                    }
                    else
                        control.DialogResult(false);
                };

            if (Show(title, isEnabled) == true)
            {
                viewModel.CallModalDialog(control);
            }
        }



        /// <summary>
        /// A change to either codec refills both the audio and the video dependent lists. Each
        /// refill resets its selected format to the first entry, so a video codec change also
        /// resets the chosen audio format.
        /// </summary>
        private void SettingsMediaPresetViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedAudioFormatCodec" ||
                e.PropertyName == "SelectedVideoFormatCode"
                )
            {
                var audioFormatCodec = GetSelectedAudioFormatCodec();
                var videoFormatCodec = GetSelectedVideoFormatCodec();

                FillCollectionsDependentFromAudioCodec(audioFormatCodec);
                FillCollectionsDependentFromVideoCodec(videoFormatCodec);
            }
        }

        /// <summary>
        /// Both commands can always execute.
        /// </summary>
        private void AssignCommands(MediaPresetViewModel mediaPresetViewModel)
        {
            mediaPresetViewModel.OpenPathToSaveFileCmd = new ActionCommand(this,
                                                                       (p) => //execute method
                                                                       {
                                                                           var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                                                                           if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                                                                           {
                                                                               mediaPresetViewModel.PathToSaveFile = folderBrowserDialog.SelectedPath;
                                                                           }
                                                                       },
                                                                       (p) => //canExecute method
                                                                       {
                                                                           return true;
                                                                       });
            
            mediaPresetViewModel.ShowAdantageExplanationCmd = new ActionCommand(this,
                                                                (p) => //execute method
                                                                {
                                                                    var control = new MessageBoxWithScroll() { ScrollText = Localizator.GetInstance()[Text.ADVANTAGES_EXPLANATION] };

                                                                    ViewModel viewModel = serviceReceiver.GetService<DownloadViewModel>();
                                                                    control.ConfirmDialogRequest +=
                                                                        (confirmDialogRequest_Sender, confirmDialogRequest_e) =>
                                                                        {
                                                                            control.DialogResult(true);
                                                                        };
                                                                    viewModel.CallModalDialog(control);
                                                                },
                                                                (p) => //canExecute method
                                                                {
                                                                    return true;
                                                                });
        }
        /// <summary>
        /// The isEnabled flag picks the warning text: true means modifying an existing preset,
        /// false means creating one. The dialog is shown either way, and only Yes returns true.
        /// </summary>
        private bool Show(TORMENEX.GUI.Localizator.Object title, bool isEnabled)
        {
            return MessageManager.GetInstance().Show(title,
                                         isEnabled == true ? Localizator.GetInstance()[Text.SETTINGS_VIEW_MEDIAFORMAT_MODIFY_MEDIAPRESET_VIEW_WARNING] :
                                                             Localizator.GetInstance()[Text.SETTINGS_VIEW_MEDIAFORMAT_CREATE_MEDIAPRESET_VIEW_WARNING],
                                         2,
                                         3,
                                         MessageButtons.YesNo,
                                         GUI.Enums.CloseButtonAvailability.DontShow,
                                         MessageIcon.Question) == GUI.Enums.DialogResultType.Yes;
        }
        /// <summary>
        /// The lists are filled before the selections are assigned. Each fill resets the selected
        /// format to the first entry, and the assignments after it then restore the stored values.
        /// Reversing the order would lose the stored selections.
        /// </summary>
        private void InitCollections(MediaFormatViewModel mediaFormatViewModel, MediaPresetViewModel mediaPresetViewModel)
        {
            FillCollectionsDependentFromAudioCodec(mediaFormatViewModel.CastAudioFormatCodec);
            FillCollectionsDependentFromVideoCodec(mediaFormatViewModel.CastVideoFormatCodec);

            mediaPresetViewModel.SelectedAudioFormatCodec = mediaFormatViewModel.CastAudioFormatCodec;
            mediaPresetViewModel.SelectedAudioFormat = mediaFormatViewModel.CastAudioFormat;
            mediaPresetViewModel.SelectedVideoFormatCode = mediaFormatViewModel.CastVideoFormatCodec;
            mediaPresetViewModel.SelectedVideoFormat = mediaFormatViewModel.CastVideoFormat;
            mediaPresetViewModel.SelectedQuality = mediaFormatViewModel.CastQuality;
            // Returns an explanatory text when the quality setting has no effect: WAV audio is
            // checked first, then WebM video. Otherwise it returns empty.
            mediaPresetViewModel.SelectedQualityDependFunc = () =>
            {
                var currentSelectedAudioFormatCodec = GetSelectedAudioFormatCodec();
                var currentSelectedVideoFormatCode = GetSelectedVideoFormatCodec();
                return currentSelectedAudioFormatCodec == AudioFormatCodec.WAV ? Localizator.GetInstance()[Text.SETTINGS_VIEW_MEDIAFORMAT_PROPERTY_AUDIOQUALITY_WAV_UNUSED] :
                                                currentSelectedVideoFormatCode == VideoFormatCodec.WebM ? Localizator.GetInstance()[Text.SETTINGS_VIEW_MEDIAFORMAT_PROPERTY_VIDEOQUALITY_WEBM_UNUSED] :
                                                    String.Empty;
            };

        }
        /// <summary>
        /// Needs an open MediaPresetView; First throws when none is open. With several open, only
        /// the first one is read.
        /// </summary>
        private AudioFormatCodec GetSelectedAudioFormatCodec()
        {
            MediaPresetView control = System.Windows.Application.Current.Windows.OfType<MediaPresetView>().First();
            return ((MediaFormatViewModel)((AudioFormatControl)control.MediaPresetAudioFormatViewModelControl.Content).DataContext).CastAudioFormatCodec;
        }
        private VideoFormatCodec GetSelectedVideoFormatCodec()
        {
            MediaPresetView control = System.Windows.Application.Current.Windows.OfType<MediaPresetView>().First();
            return ((MediaFormatViewModel)((VideoFormatControl)control.MediaPresetVideoFormatViewModelControl.Content).DataContext).CastVideoFormatCodec;
        }
        private void FillCollectionsDependentFromAudioCodec(AudioFormatCodec audioFormatCodec)
        {
            MediaPresetView control = System.Windows.Application.Current.Windows.OfType<MediaPresetView>().First();

            MediaFormatViewModel mediaFormatViewModel = ((MediaFormatViewModel)((AudioFormatControl)control.MediaPresetAudioFormatViewModelControl.Content).DataContext);

            var codecToFormatsCollection = mediaFormatViewModel.SelectedAudioFormatCodecToAudioFormatsMapCollection.CastDictionary<AudioFormatCodec, AudioFormat[]>();
            var codecInfoCollection = mediaFormatViewModel.AudioFormatCodecInfoCollection.CastDictionary<AudioFormatCodec, AudioFormatCodecInfo>();

            // The codec must be a key in both maps, or the dictionary indexer throws. When the
            // codec maps to no formats, the selected format becomes null.
            mediaFormatViewModel.AudioFormatCollection.Update(codecToFormatsCollection[audioFormatCodec]);
            mediaFormatViewModel.SelectedAudioFormat = mediaFormatViewModel.AudioFormatCollection.FirstOrDefault();

            mediaFormatViewModel.AudioFormatCodecInfo = codecInfoCollection[audioFormatCodec];

        }
        private void FillCollectionsDependentFromVideoCodec(VideoFormatCodec videoFormatCodec)
        {
            MediaPresetView control = System.Windows.Application.Current.Windows.OfType<MediaPresetView>().First();

            MediaFormatViewModel mediaFormatViewModel = ((MediaFormatViewModel)((VideoFormatControl)control.MediaPresetVideoFormatViewModelControl.Content).DataContext);

            var codecToFormatsCollection = mediaFormatViewModel.SelectedVideoFormatCodecToVideoFormatsMapCollection.CastDictionary<VideoFormatCodec, VideoFormat[]>();
            var codecInfoCollection = mediaFormatViewModel.VideoFormatCodecInfoCollection.CastDictionary<VideoFormatCodec, VideoFormatCodecInfo>();

            // The same rules as the audio path: the codec must be a key in both maps, and an empty
            // format list leaves no selection.
            mediaFormatViewModel.VideoFormatCollection.Update(codecToFormatsCollection[videoFormatCodec]);
            mediaFormatViewModel.SelectedVideoFormat = mediaFormatViewModel.VideoFormatCollection.FirstOrDefault();

            mediaFormatViewModel.VideoFormatCodecInfo = codecInfoCollection[videoFormatCodec];
        }
    }
}
