namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using global::TORMENEX.Model.Media.DomainModels.SettingsParts;
    using global::TORMENEX.VideoDownloader.Model.DomainModels.Common;
    using global::TORMENEX.VideoDownloader.Model.DomainModels.Enums;
    using global::TORMENEX.VideoDownloader.Utilities.Common;
    using global::TORMENEX.VideoDownloader.Utilities.Converters;
    using global::TORMENEX.VideoDownloader.ViewModels;
    using global::TORMENEX.VideoDownloader.ViewModels.Settings;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using global::TORMENEX.VideoDownloader.ViewModels.Common;

    /// <summary>
    /// Writes the view model back to storage; the partial saves for quality, update period and
    /// media formats each store settings before the main save.
    /// </summary>
    public class SaveSettingsCommand : BaseSettingsCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Starts from a new Settings object, so any field not copied below is stored with that
            // object's initial value.
            var settingsModel = new Model.DomainModels.Settings.Settings();
            var viewModel = this.viewModel;

            // These steps each select, change and store settings on their own, ahead of the final
            // UpdateSettings call.
            this.AssignDefaultVideoQualityViewModelToModel();
            this.AssignUpdatePeriodViewModelToModel();
            this.SaveMediaFormats();

            #region application
            settingsModel.PromptAccessToFiles = viewModel.ApplicationSettings.PromptAccessToFiles;
            settingsModel.ApplicationSettings.MinimizeToTrayOnClose = viewModel.ApplicationSettings.MinimizeToTrayOnClose;
            settingsModel.ApplicationSettings.NumberOfSimultaniousDownloads = viewModel.ApplicationSettings.NumberOfSimultaniousDownloads;
            settingsModel.ApplicationSettings.NumberOfSimultaniousUpdates = viewModel.ApplicationSettings.NumberOfSimultaniousUpdates;
            settingsModel.ApplicationSettings.NumberOfSimultaniousWebRequests = viewModel.ApplicationSettings.NumberOfSimultaniousWebRequests;
            #endregion
            #region update
            settingsModel.UpdateSettings.EnableAutomaticUpdate = viewModel.UpdateSettings.EnableAutomaticUpdate;
            settingsModel.UpdateSettings.AutomaticUpdatePeriod = viewModel.UpdateSettings.AutomaticUpdatePeriod;
            settingsModel.UpdateSettings.SkipSoftwareUpdates = viewModel.UpdateSettings.SkipSoftwareUpdates;
            #endregion
            #region torrent
            settingsModel.TorrentSettings.Priority = viewModel.TorrentSettings.PriorityGroup.GetValue<TorrentProcessPriorityValue>();

            // Shown speeds are in kilobits per second and stored in kilobytes per second, the
            // reverse of the load step.
            settingsModel.TorrentSettings.MaxUploadSpeedInKilobytesPerSecond =
                SpeedConverter.ConvertKilobitsPerSecondToKilobytesPerSecond(viewModel.TorrentSettings.MaxUploadSpeed);
            settingsModel.TorrentSettings.IsFirstAndLastPiecePriority = viewModel.TorrentSettings.IsFirstAndLastPiecePriority;
            #endregion
            #region download
            settingsModel.DownloadSettings.UsePartialFileExtension = viewModel.DownloadSettings.UsePartialFileExtension;
            settingsModel.DownloadSettings.PartialFileExtension = viewModel.DownloadSettings.PartialFileExtension;
            settingsModel.DownloadSettings.ForceResumeDownloadAfterHTTPError = viewModel.DownloadSettings.ForceResumeDownloadAfterHTTPErrorEnabled;
            settingsModel.DownloadSettings.BufferSizeInMB = viewModel.DownloadSettings.BufferSizeInMB;
            settingsModel.DownloadSettings.DownloadPartSizeInMB = viewModel.DownloadSettings.DownloadPartSizeInMB;
            settingsModel.DownloadSettings.ProcessUnknownSizeAsPart = viewModel.DownloadSettings.ProcessUnknownSizeAsPart;
            settingsModel.DownloadSettings.ProcessWithNotResumableServerAsPart = viewModel.DownloadSettings.ProcessWithNotResumableServerAsPart;
            settingsModel.DownloadSettings.ResumeDownloadPeriod = viewModel.DownloadSettings.ResumeDownloadPeriod;

            settingsModel.DownloadSettings.MaxDownloadSpeedInKilobytesPerSecond =
                SpeedConverter.ConvertKilobitsPerSecondToKilobytesPerSecond(viewModel.DownloadSettings.MaxDownloadSpeed);
            #endregion
            #region copy
            settingsModel.CopySettings.BufferSizeInMB = viewModel.CopySettings.BufferSizeInMB;

            settingsModel.CopySettings.MaxCopySpeedInKilobytesPerSecond =
                SpeedConverter.ConvertKilobitsPerSecondToKilobytesPerSecond(viewModel.CopySettings.MaxCopySpeed);
            #endregion
            #region move
            settingsModel.MoveSettings.BackupFileIfExists = viewModel.MoveSettings.BackupFileIfExists;
            settingsModel.MoveSettings.RemoveToRecycleBinInsteadOfPermanently = viewModel.MoveSettings.RemoveToRecycleBinInsteadOfPermanently;
            settingsModel.MoveSettings.MoveToDifferentVolumeFoldersAllowed = viewModel.MoveSettings.MoveToDifferentVolumeFoldersAllowed;
            settingsModel.MoveSettings.BufferSizeInMB = viewModel.MoveSettings.BufferSizeInMB;

            settingsModel.MoveSettings.MaxMoveSpeedInKilobytesPerSecond =
                SpeedConverter.ConvertKilobitsPerSecondToKilobytesPerSecond(viewModel.MoveSettings.MaxMoveSpeed);
            #endregion
            #region delete
            settingsModel.DeleteSettings.RemoveToRecycleBinInsteadOfPermanently =
                viewModel.DeleteSettings.RemoveToRecycleBinInsteadOfPermanently;
            #endregion

            SettingsFacade.UpdateSettings(settingsModel);

            // Gives focus back to the owning window once saving is done.
            if (this.window.Owner != null)
                this.window.Owner.Activate();
        }

        private void SaveMediaFormats()
        {
            var model = SettingsFacade.SelectMediaFormatsAndPresets();
            var viewModel = this.viewModel;

            var mediaFormats = new List<MediaFormat>();

            // Skips lines whose only category is the default one. Only formats that have presets
            // are scanned, and First throws on a line with no categories.
            foreach (var vmfl in viewModel.MediaFormatsAndPresets.MediaFormatCategoryLines.Where(l => l.Items.Count() > 1 || !l.Items.First().IsDefault))
                foreach (var mfc in vmfl.Items)
                    foreach (var mf in mfc.MediaFormats.Items.Where(f => f.Presets.Items.Count() > 0))
                        foreach (var mp in mf.Presets.Items)
                        {
                            // Presets are matched by format Id and name; a preset with no match is
                            // added to the model as new.
                            var mpFromModel = model.Presets.FirstOrDefault(p => p.Group == mf.Id && p.Name == mp.Name);

                            if (mpFromModel == null)
                            {
                                mpFromModel = new MediaPreset();
                                model.Presets.Add(mpFromModel);
                            }

                            CreateOrUpdateMediaPresetFromViewModel(mp, mpFromModel);
                        }

            // Keeps the stored formats whose Id belongs to a format with presets in a non-default
            // line.
            foreach (var mf in model.Formats.Where(f => viewModel.MediaFormatsAndPresets.MediaFormatCategoryLines.Where(l => l.Items.Count() > 1 || !l.Items.First().IsDefault).Any(vmfl => vmfl.Items.SelectMany(mcf => mcf.MediaFormats.Items.Where(fvm => fvm.Presets.Items.Count() > 0))
                .Select(fvm => SettingsFacade.GetMediaFormatId(fvm.Type, fvm.Encoding, fvm.Description)).Contains(f.Id))))
                mediaFormats.Add(mf);

            // Adds equivalent formats not already kept, for example a kept format with two
            // equivalent Ids adds the one not yet in the list; First throws if an Id is missing
            // from the model.
            mediaFormats.AddRange(mediaFormats.SelectMany(mf => SettingsFacade.RetrieveEquivalentMediaFormatIds(mf.Type, mf.Description, mf.Encoding)).Distinct().
                Select(id => model.Formats.First(mf => mf.Id == id)).Where(mf => !mediaFormats.Contains(mf)).ToList());

            // Categories are rebuilt from the non-default lines, and each one lists only the Ids
            // of formats that have presets.
            model.Categories = viewModel.MediaFormatsAndPresets.MediaFormatCategoryLines.Where(l => l.Items.Count() > 1 || !l.Items.First().IsDefault).SelectMany(vmfl => vmfl.Items.Select(mfc => new MediaFormatCategory()
            {
                LineChannel = mfc.LineChannel,
                MaxNumberOfConnections = mfc.MaxNumberOfConnections,
                MaxDownloadSpeeedInKilobytesPerSecond = mfc.MaxDownloadSpeeedInKilobytesPerSecond,
                Name = mfc.Name,

                ContainingFormatIds = mfc.MediaFormats.Items.Where(mf => mf.Presets.Items.Count() > 0).Select(mf => SettingsFacade.GetMediaFormatId(mf.Type, mf.Encoding, mf.Description)).ToArray(),

                PresetRootFolderPath = mfc.PresetRootFolderPath,
                PresetRootFolderBackupEnabled = mfc.PresetRootFolderBackupEnabled,
                PresetRootFolderBackupSaveEveryPeriodInMinutes = mfc.PresetRootFolderBackupSaveEveryPeriodInMinutes,
                SilentOverrideObsoleteFile = mfc.SilentOverrideObsoleteFile,
                SilentCleanupObsoleteFolder = mfc.SilentCleanupObsoleteFolder
            })).ToList();

            // Drops formats that no category in the view model holds, counting equivalent Ids.
            foreach (var mfFromModel in model.Formats.Where(m => !viewModel.MediaFormatsAndPresets.Categories.Items.SelectMany(mfc => mfc.MediaFormats.Items.SelectMany(mfA =>
                    SettingsFacade.RetrieveEquivalentMediaFormatIds(mfA.Type, mfA.Description, mfA.Encoding))).Contains(m.Id)))
                mediaFormats.Remove(mfFromModel);

            model.Formats = mediaFormats;

            SettingsFacade.UpdateMediaFormatsAndPresets(model);
        }

        private MediaPreset CreateOrUpdateMediaPresetFromViewModel(MediaPresetViewModel mediaPresetViewModel, MediaPreset mediaPreset)
        {
            mediaPreset.Name = mediaPresetViewModel.Name;
            mediaPreset.Group = mediaPresetViewModel.MediaFormat.Id;
            mediaPreset.IsPlaylist = mediaPresetViewModel.Playlist != null;
            var playlistViewModel = mediaPresetViewModel.Playlist;
            // IndexOf gives -1 when the selected playlist type is not in the list.
            mediaPreset.PlaylistTypeIndex = playlistViewModel.PlaylistTypes.Items.IndexOf(playlistViewModel.PlaylistType);
            mediaPreset.PlaylistFirstItemIndex = playlistViewModel.FirstItemIndex;
            mediaPreset.PlaylistLastItemIndex = playlistViewModel.LastItemIndex;
            mediaPreset.PlaylistAutoUpdateItemsMode = playlistViewModel.AutoUpdateItemsMode;
            mediaPreset.CreateDirectoryStructure = mediaPresetViewModel.CreateDirectoryStructure;
            mediaPreset.CustomFolderPath = mediaPresetViewModel.CustomFolderPath;

            var mediaInfoViewModel = mediaPresetViewModel.Item;
            // The module file name is the video info Id with a .dll suffix.
            var moduleInfos = new List<string>(); moduleInfos.Add(mediaInfoViewModel.VideoInfoId + ".dll");
            mediaPreset.ItemSource = mediaInfoViewModel.MediaSource;
            mediaPreset.ItemSourceModuleFileNames = moduleInfos.ToArray();
            mediaPreset.ItemId = mediaInfoViewModel.MediaId;
            // Only the first index set returned for the format type is stored.
            mediaPreset.ItemConverterIndexes = mediaPresetViewModel.SelectedMediaConverters.IndexesOf(mediaPresetViewModel.MediaFormat.Type, Encoding.Unicode).First();
            mediaPreset.ItemDownloadAsHLSStream = mediaInfoViewModel.DownloadAsHLSStream;
            mediaPreset.InfoAvailabilityRepliesCount = mediaInfoViewModel.InfoAvailabilityRepliesCount;
            mediaPreset.InfoProcessingRepliesCount = mediaInfoViewModel.InfoProcessingRepliesCount;
            mediaPreset.InfoAvailabilityRepliesWaitingTimeInMilliseconds = mediaInfoViewModel.InfoAvailabilityRepliesWaitingTimeInMilliseconds;
            mediaPreset.InfoProcessingRepliesWaitingTimeInMilliseconds = mediaInfoViewModel.InfoProcessingRepliesWaitingTimeInMilliseconds;

            return mediaPreset;
        }
        
        private void AssignDefaultVideoQualityViewModelToModel()
        {
            // Qualities with a null or zero height are removed from the view model itself as well
            // as left out of the saved array.
            this.viewModel.DefaultVideoQualities.Remove(vq => vq.Height == 0 || vq.Height == null);

            var viewModel = this.viewModel;
            var model = SettingsFacade.SelectSettings();

            model.DefaultVideoQualities = viewModel.DefaultVideoQualities.Items.Where(vq => vq.Height > 0).ToArray();
            model.DefaultVideoQuality = viewModel.DefaultVideoQuality;

            SettingsFacade.UpdateSettings(model);
        }
        
        private void AssignUpdatePeriodViewModelToModel()
        {
            var viewModel = this.viewModel;
            var model = SettingsFacade.SelectSettings();

            model.AutomaticUpdatePeriods = viewModel.AutomaticUpdatePeriods.Items.ToArray();
            model.AutomaticUpdatePeriod = viewModel.AutomaticUpdatePeriod;

            SettingsFacade.UpdateSettings(model);
        }
    }
}
