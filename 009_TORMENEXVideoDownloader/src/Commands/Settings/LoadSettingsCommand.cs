namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using global::TORMENEX.GUI.ViewModels;
    using global::TORMENEX.Model.Media.DomainModels.SettingsParts;
    using global::TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using global::TORMENEX.VideoDownloader.Model.DomainModels.Common;
    using global::TORMENEX.VideoDownloader.Model.DomainModels.Enums;
    using global::TORMENEX.VideoDownloader.Model.DomainModels.Enums.MediaFormat;
    using global::TORMENEX.VideoDownloader.Utilities.Common;
    using global::TORMENEX.VideoDownloader.Utilities.Converters;
    using global::TORMENEX.VideoDownloader.ViewModels;
    using global::TORMENEX.VideoDownloader.ViewModels.Common;
    using global::TORMENEX.VideoDownloader.ViewModels.Settings;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;

    /// <summary>
    /// Copies the stored settings into the settings window's view model; every part of the window
    /// is refreshed from the facade on each run.
    /// </summary>
    public class LoadSettingsCommand : BaseSettingsCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Formats, update periods and qualities are loaded first, because later steps pick their
        /// selected items out of those lists.
        /// </summary>
        public override void Execute(object parameter)
        {
            var settingsModel = SettingsModelFacade.SelectSettings();
            var viewModel = this.viewModel;

            this.LoadMediaFormats();
            this.AssignUpdatePeriodViewModelFromModel();
            this.FillDefaultVideoQualities();
            this.AssignDefaultVideoQualityViewModelFromModel();

            #region application
            viewModel.ApplicationSettings.PromptAccessToFiles = settingsModel.PromptAccessToFiles;
            viewModel.ApplicationSettings.MinimizeToTrayOnClose = settingsModel.ApplicationSettings.MinimizeToTrayOnClose;
            viewModel.ApplicationSettings.NumberOfSimultaniousDownloads = settingsModel.ApplicationSettings.NumberOfSimultaniousDownloads;
            viewModel.ApplicationSettings.NumberOfSimultaniousUpdates = settingsModel.ApplicationSettings.NumberOfSimultaniousUpdates;
            viewModel.ApplicationSettings.NumberOfSimultaniousWebRequests = settingsModel.ApplicationSettings.NumberOfSimultaniousWebRequests;
            #endregion
            #region update
            viewModel.UpdateSettings.EnableAutomaticUpdate = settingsModel.UpdateSettings.EnableAutomaticUpdate;
            viewModel.UpdateSettings.AutomaticUpdatePeriod = settingsModel.UpdateSettings.AutomaticUpdatePeriod;
            viewModel.UpdateSettings.SkipSoftwareUpdates = settingsModel.UpdateSettings.SkipSoftwareUpdates;
            #endregion
            #region torrent
            // First throws if no priority group matches the stored priority, so every stored value
            // needs a matching group.
            viewModel.TorrentSettings.PriorityGroup = (viewModel.TorrentSettings.PriorityGroups.Items as IEnumerable<EnumToBooleanConverter>).First(pg => pg.GetValue<TorrentProcessPriorityValue>() == settingsModel.TorrentSettings.Priority);

            // Speeds are stored in kilobytes per second and shown in kilobits per second, so 100
            // stored becomes 800 shown if the converter uses 8 bits per byte.
            viewModel.TorrentSettings.MaxUploadSpeed = SpeedConverter.ConvertKilobytesPerSecondToKilobitsPerSecond(settingsModel.TorrentSettings.MaxUploadSpeedInKilobytesPerSecond);
            viewModel.TorrentSettings.IsFirstAndLastPiecePriority = settingsModel.TorrentSettings.IsFirstAndLastPiecePriority;
            #endregion
            #region download
            viewModel.DownloadSettings.UsePartialFileExtension = settingsModel.DownloadSettings.UsePartialFileExtension;
            viewModel.DownloadSettings.PartialFileExtension = settingsModel.DownloadSettings.PartialFileExtension;
            viewModel.DownloadSettings.ForceResumeDownloadAfterHTTPErrorEnabled = settingsModel.DownloadSettings.ForceResumeDownloadAfterHTTPError;
            viewModel.DownloadSettings.BufferSizeInMB = settingsModel.DownloadSettings.BufferSizeInMB;
            viewModel.DownloadSettings.DownloadPartSizeInMB = settingsModel.DownloadSettings.DownloadPartSizeInMB;
            viewModel.DownloadSettings.ProcessUnknownSizeAsPart = settingsModel.DownloadSettings.ProcessUnknownSizeAsPart;
            viewModel.DownloadSettings.ProcessWithNotResumableServerAsPart = settingsModel.DownloadSettings.ProcessWithNotResumableServerAsPart;
            viewModel.DownloadSettings.ResumeDownloadPeriod = settingsModel.DownloadSettings.ResumeDownloadPeriod;

            viewModel.DownloadSettings.MaxDownloadSpeed = SpeedConverter.ConvertKilobytesPerSecondToKilobitsPerSecond(
                settingsModel.DownloadSettings.MaxDownloadSpeedInKilobytesPerSecond);
            #endregion
            #region copy
            viewModel.CopySettings.BufferSizeInMB = settingsModel.CopySettings.BufferSizeInMB;

            viewModel.CopySettings.MaxCopySpeed = SpeedConverter.ConvertKilobytesPerSecondToKilobitsPerSecond(
                settingsModel.CopySettings.MaxCopySpeedInKilobytesPerSecond);
            #endregion
            #region move
            viewModel.MoveSettings.BackupFileIfExists = settingsModel.MoveSettings.BackupFileIfExists;
            viewModel.MoveSettings.RemoveToRecycleBinInsteadOfPermanently = settingsModel.MoveSettings.RemoveToRecycleBinInsteadOfPermanently;
            viewModel.MoveSettings.MoveToDifferentVolumeFoldersAllowed = settingsModel.MoveSettings.MoveToDifferentVolumeFoldersAllowed;
            viewModel.MoveSettings.BufferSizeInMB = settingsModel.MoveSettings.BufferSizeInMB;

            viewModel.MoveSettings.MaxMoveSpeed = SpeedConverter.ConvertKilobytesPerSecondToKilobitsPerSecond(
                settingsModel.MoveSettings.MaxMoveSpeedInKilobytesPerSecond);
            #endregion
            #region delete
            viewModel.DeleteSettings.RemoveToRecycleBinInsteadOfPermanently =
                settingsModel.DeleteSettings.RemoveToRecycleBinInsteadOfPermanently;
            #endregion
            #region presets
            // Categories are grouped by LineChannel into one line each; the Find check keeps a
            // channel that occurs twice from making a second line.
            var lines = new List<MediaFormatCategoryLineViewModel>();
            foreach (var mfc in viewModel.MediaFormatsAndPresets.Categories.Items)
            {
                var channel = lines.Find(l => l.Channel == mfc.LineChannel);

                if (channel == null)
                    lines.Add(new MediaFormatCategoryLineViewModel(
                        mfc.LineChannel,
                        viewModel.MediaFormatsAndPresets.Categories.Items.Where(
                            mfca => mfca.LineChannel == mfc.LineChannel)));
            }
            // The old lines are cleared only after the new list is built, so a failure while
            // grouping leaves the old lines on screen.
            viewModel.MediaFormatsAndPresets.MediaFormatCategoryLines.Clear();
            viewModel.MediaFormatsAndPresets.MediaFormatCategoryLines.AddRange(lines);
            #endregion

            // The license check runs only when the entered key cannot be applied, and a passing
            // check closes the window with DialogResult true.
            if (!SettingsModelFacade.CanApplyLicense(viewModel.License.LicenseKey))
                this.CheckLicense(settingsModel.UpdateSettings.AutomaticUpdatePeriod);
        }

        private void CheckLicense(UpdatePeriod updatePeriod)
        {
            if (SettingsFacade.CheckOrUpdateLicense(updatePeriod))
                this.window.DialogResult = true;
        }

        private void FillDefaultVideoQualities()
        {
            var model = SettingsFacade.SelectSettings();

            var viewModel = this.viewModel;
            viewModel.DefaultVideoQualities.Clear(); viewModel.DefaultVideoQualities.AddRange(model.DefaultVideoQualities);
        }

        private void AssignDefaultVideoQualityViewModelFromModel()
        {
            var model = SettingsFacade.SelectSettings();
            var viewModel = this.viewModel;

            // If the stored quality is not in the list, the last quality is used; Last throws on
            // an empty list.
            viewModel.DefaultVideoQuality =
                viewModel.DefaultVideoQualities.Items.FirstOrDefault(vq => vq == model.DefaultVideoQuality) ??
                viewModel.DefaultVideoQualities.Items.Last();
        }

		/// <summary>
		/// Nothing calls this in the shown code. It moves the period at index 1 to the end, so
		/// periods A, B, C become A, C, B, and it throws with fewer than two periods.
		/// </summary>
		private void FillUpdatePeriods()
        {
            var model = SettingsFacade.SelectSettings();
            var viewModel = this.viewModel;

            viewModel.AutomaticUpdatePeriods.Clear();
			var up = model.AutomaticUpdatePeriods[1]; model.AutomaticUpdatePeriods.RemoveAt(1);
			model.AutomaticUpdatePeriods.Add(up);
        }

        private void AssignUpdatePeriodViewModelFromModel()
        {
            var model = SettingsFacade.SelectSettings();
            var viewModel = this.viewModel;

            // First throws unless the stored period is equal to one of the listed periods.
            viewModel.AutomaticUpdatePeriod = viewModel.AutomaticUpdatePeriods.Items.First(aup => aup == model.AutomaticUpdatePeriod);
        }

        #region library load

        private void LoadMediaFormats()
        {
            var model = SettingsFacade.SelectMediaFormatsAndPresets_DeepCopy();

            var viewModel = this.viewModel.MediaFormatsAndPresets.Categories;
            LoadSettingsCommand.LoadMediaFormatCategoriesAndFormatsAndPresets(model, viewModel);
        }

        /// <summary>
        /// Rebuilds the category collection from the model; categories with a null or blank name
        /// are skipped.
        /// </summary>
        internal static void LoadMediaFormatCategoriesAndFormatsAndPresets(MediaFormatsAndPresets model, MediaFormatCategoryCollectionViewModel viewModel)
        {
            viewModel.Clear();

            foreach (var m in model.Categories.Where(c => c.Name != null && c.Name.Trim() != ""))
            {
                var vm = new MediaFormatCategoryViewModel();

                vm.LineId = m.LineId;
                vm.LineChannel = m.LineChannel;
                vm.MaxNumberOfConnections = m.MaxNumberOfConnections;
                vm.MaxDownloadSpeeedInKilobytesPerSecond = m.MaxDownloadSpeeedInKilobytesPerSecond;
                vm.PresetRootFolderPath = m.PresetRootFolderPath;

                // Only active formats whose Id is listed in the category are added.
                foreach (var mf in model.Formats.Where(f => f.IsActive && m.ContainingFormatIds.Contains(f.Id)))
                {
                    var mfvm = LoadSettingsCommand.CreateMediaFormatViewModel(mf);

                    vm.MediaFormats.Add(mfvm);
                }

                // Throws if the category holds no format that has CanAddMediaPreset false.
                vm.SelectedMediaFormat = vm.MediaFormats.Items.First(mf => !mf.CanAddMediaPreset);

                viewModel.Add(vm);
            }
        }

        /// <summary>
        /// Finds the format by type, description and encoding and adds its presets; each one is
        /// inserted at index 0, so they end up in reverse model order.
        /// </summary>
        internal static void LoadMediaFormat(MediaFormatsAndPresets model, MediaFormatViewModel mediaFormatViewModel)
        {
            var mediaFormat = model.Formats.FirstOrDefault(mf => mf.Type == mediaFormatViewModel.Type && mf.Description == mediaFormatViewModel.Description && mf.Encoding == mediaFormatViewModel.Encoding);

            if (mediaFormat != null)
                foreach (var p in model.Presets.Where(preset => preset.Group == mediaFormat.Id))
                {
                    var mp = new MediaPresetViewModel(mediaFormatViewModel.MediaFormatCategory, mediaFormatViewModel, new MediaPlaylistViewModel(), new MediaInfoViewModel(), p.Name);

                    MediaPresetCommand.MediaPresetModelToViewModel(mp, p);

                    mediaFormatViewModel.Presets.Insert(0, mp);
                }
        }

        private static MediaFormatViewModel CreateMediaFormatViewModel(MediaFormat mediaFormat)
        {
            var mfvm = new MediaFormatViewModel();

            mfvm.Type = mediaFormat.Type;
            // A description of "default" is shown as mp3 for audio formats and as m4v for all
            // others.
            mfvm.Description = mediaFormat.Description.Trim() == "default" ? (mediaFormat.Type.GetCategoryValue() == MediaFormatTypeCategoryValue.Audio ? "mp3" : "m4v") : mediaFormat.Description.Trim();
            mfvm.Encoding = mediaFormat.Encoding;
            mfvm.MaxDownloadSpeeedInKilobytesPerSecond = mediaFormat.MaxDownloadSpeeedInKilobytesPerSecond;

            return mfvm;
        }

        #endregion
    }
}
