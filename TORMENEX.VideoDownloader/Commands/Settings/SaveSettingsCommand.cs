/*
 * Writes the settings dialog's view model back into the business layer's settings and media
 * presets, then saves them. Execute sets the default video quality and update period, then
 * rebuilds and saves each shown format's presets, and only then copies the plain fields and saves
 * the settings. Both the view model and the settings module come through the base class's
 * properties, which ask the kernel on each access.
 */
namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using global::TORMENEX.GUI.ViewModels;
    using global::TORMENEX.Model.DomainModels.Abstract;
    using global::TORMENEX.Model.Media.DomainModels.SettingsParts;
    using global::TORMENEX.VideoDownloader.Model.DomainModels.Common;
    using global::TORMENEX.VideoDownloader.ViewModels;
    using global::TORMENEX.VideoDownloader.ViewModels.Settings;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using global::TORMENEX.VideoDownloader.ViewModels.Common;

    /// <summary>
    /// Writes the view model back to storage: the media formats, then the settings, into the
    /// settings the business layer holds, so a field the dialog does not show keeps its value.
    /// </summary>
    public class SaveSettingsCommand : BaseSettingsCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var settingsModel = settingsModule.Settings;
            var viewModel = this.viewModel;

            // Needs a selected default quality: a null selection throws here, before anything is
            // written.
            this.AssignDefaultVideoQualityViewModelToModel();
            this.AssignUpdatePeriodViewModelToModel();
            // The formats and presets are saved on their own inside this call, so a failing
            // conversion further down still leaves them saved.
            this.SaveMediaFormats();

            #region general
            settingsModel.IfFileExistsPromptMe = viewModel.IfFileExistsPromptMe;
            settingsModel.IfFileExistsAllwaysGenerateNewName = viewModel.IfFileExistsAllwaysGenerateNewName;
            settingsModel.IfFileExistsAllwaysOverwrite = viewModel.IfFileExistsAllwaysOverwrite;
            settingsModel.DefaultFolderToSaveDownloads = viewModel.DefaultFolderToSaveDownloads;
            settingsModel.SaveRecentUrls = viewModel.SaveRecentUrls;
            settingsModel.SaveRecentFolders = viewModel.SaveRecentFolders;
            settingsModel.SaveRecentSearchKeywords = viewModel.SaveRecentSearchKeywords;
            #endregion
            #region integration
            // Save turns the browser integration on or off as these say.
            settingsModel.EnableIEExtension = viewModel.EnableIEExtension == true;
            settingsModel.EnableFirefoxExtension = viewModel.EnableFirefoxExtension == true;
            settingsModel.EnableChromeExtension = viewModel.EnableChromeExtension;
            #endregion
            #region network
            // The number and the port are typed as text: text that is no number throws here.
            settingsModel.DirectInternetConnection = viewModel.DirectInternetConnection;
            settingsModel.ManualProxyConfiguration = viewModel.ManualProxyConfiguration;
            settingsModel.ProxyServer = viewModel.ProxyServer;
            settingsModel.ProxyPort = String.IsNullOrEmpty(viewModel.ProxyPort) ? (int?)null : Convert.ToInt32(viewModel.ProxyPort);
            settingsModel.ProxyUser = viewModel.ProxyUser;
            settingsModel.ProxyPassword = viewModel.ProxyPassword;
            // Convert.ToInt32 gives 0 for a null string but throws for an empty one, so "" fails
            // here while an empty port above becomes null.
            settingsModel.MaximumNumberOfSimultaneousDownloads = Convert.ToInt32(viewModel.MaximumNumberOfSimultaneousDownloads);
            #endregion
            #region search
            settingsModel.DoubleClickSearchResultOpenOriginalWebPage = viewModel.DoubleClickSearchResultOpenOriginalWebPage;
            settingsModel.DoubleClickSearchDownloadVideo = viewModel.DoubleClickSearchDownloadVideo;
            settingsModel.DoubleClickSearchPlayVideo = viewModel.DoubleClickSearchPlayVideo;
            #endregion
            #region update
            settingsModel.CheckForUpdatesAutomatically = viewModel.CheckForUpdatesAutomatically;
            #endregion

            // This saves the settings only; the presets were already saved by SaveMediaFormats.
            settingsModule.Save();
        }

        /// <summary>
        /// Each shown format gets the presets of its view model, in their order; a preset the
        /// model lacks is added as new, and one the view model dropped is removed.
        /// </summary>
        private void SaveMediaFormats()
        {
            var model = settingsModule.MediaFormatsAndPresets;
            var viewModel = this.viewModel;

            foreach (MediaFormatCategoryViewModel category in viewModel.MediaFormatsAndPresets.MediaFormatCategories)
                foreach (MediaFormatViewModel format in category.Formats)
                {
                    // Every format the dialog shows must still exist in the model: a null result
                    // makes the next statement throw.
                    var mediaFormat = model.FindFormatByID(((MediaFormat)format.Value).ID);
                    var presets = format.Presets.Cast<MediaPresetViewModel>().Select(preset =>
                        CreateOrUpdateMediaPresetFromViewModel(preset, mediaFormat.Presets.FindByID(preset.ID) ?? new MediaPreset(preset.ID))).ToList();

                    // Indexes are rewritten as positions 0 to n-1, and loading orders presets by
                    // Index, so the dialog's order survives a save and reload. For example,
                    // deleting the middle of three presets leaves the other two with 0 and 1.
                    for (var index = 0; index < presets.Count; index++)
                        presets[index].Index = index;
                    // Clearing and refilling the list is what drops presets missing from the view
                    // model.
                    mediaFormat.Presets.Items.Clear();
                    mediaFormat.Presets.Items.AddRange(presets);
                }

            settingsModule.SaveMediaFormatsAndPresets();
        }

        /// <summary>
        /// The given preset is filled and returned, so an existing preset and a new one take the
        /// same path. Any field not set here keeps the preset's earlier value.
        /// </summary>
        private MediaPreset CreateOrUpdateMediaPresetFromViewModel(MediaPresetViewModel mediaPresetViewModel, MediaPreset mediaPreset)
        {
            mediaPreset.Name = mediaPresetViewModel.Name;
            mediaPreset.IsDefault = mediaPresetViewModel.IsDefault;

            mediaPreset.IsEnabledVideoSettings = mediaPresetViewModel.IsEnabledVideoSettings;
            mediaPreset.VideoFormatCodecID = ID(mediaPresetViewModel.VideoFormatCodec);
            mediaPreset.VideoWidthHeightID = ID(mediaPresetViewModel.VideoWidthHeight);
            mediaPreset.VideoFrameRateID = ID(mediaPresetViewModel.VideoFrameRate);
            mediaPreset.VideoBitRateID = ID(mediaPresetViewModel.VideoBitRate);
            mediaPreset.VideoPresetFileID = ID(mediaPresetViewModel.VideoPresetFile);
            mediaPreset.UseForWeb = mediaPresetViewModel.UseForWeb;
            mediaPreset.VideoUseSameVideoQualityAsSource = mediaPresetViewModel.VideoUseSameVideoQualityAsSource;

            mediaPreset.IsEnabledAudioSettings = mediaPresetViewModel.IsEnabledAudioSettings;
            mediaPreset.AudioFormatCodecID = ID(mediaPresetViewModel.AudioFormatCodec);
            mediaPreset.AudioChannelID = ID(mediaPresetViewModel.AudioChannel);
            mediaPreset.AudioSampleRateID = ID(mediaPresetViewModel.AudioSampleRate);
            mediaPreset.AudioBitRateID = ID(mediaPresetViewModel.AudioBitRate);
            mediaPreset.AudioUseSameAudioQualityAsSource = mediaPresetViewModel.AudioUseSameAudioQualityAsSource;

            return mediaPreset;
        }

        /// <summary>
        /// An empty selection is stored as a null ID; otherwise the selected item's Value must be a
        /// BaseDomainModel, or the cast throws.
        /// </summary>
        private static string ID(ViewModelCollectionItem item)
        {
            return item == null ? null : ((BaseDomainModel)item.Value).ID;
        }
        
        private void AssignDefaultVideoQualityViewModelToModel()
        {
            var viewModel = this.viewModel;
            var model = settingsModule.Settings;

            // The selected height becomes the enum by its number, and loading picks the quality
            // whose Height equals that number, so a height of 720 is saved as 720 and found again.
            model.DefaultVideoQuality = (VideoQuality?)viewModel.DefaultVideoQuality.Height;
        }
        
        private void AssignUpdatePeriodViewModelToModel()
        {
            var viewModel = this.viewModel;
            var model = settingsModule.Settings;

            // The selected item's UpdatePeriod object is stored. Loading matches periods by ID,
            // and a null selection throws here.
            model.CheckForUpdatePeriod = (UpdatePeriod)viewModel.CheckForUpdatePeriod.Value;
        }
    }
}
