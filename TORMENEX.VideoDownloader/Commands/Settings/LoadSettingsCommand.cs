/*
 * Reads the business layer's settings and media formats and writes them into the shared settings
 * view model. Execute first rebuilds the lists the window chooses from (media format categories,
 * update periods, default video qualities) by clearing and refilling them, then selects the stored
 * item in each, then copies the plain fields one by one. The two internal static methods build the
 * format tree: categories hold their active formats, and each format is given its presets in Index
 * order. At the end, OKCommand may run on the same view model.
 */
namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using global::TORMENEX.Common.LicenseUtils;
    using global::TORMENEX.GUI.ViewModels;
    using global::TORMENEX.Model.Media.DomainModels.SettingsParts;
    using global::TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using global::TORMENEX.VideoDownloader.Model.DomainModels.Common;
    using global::TORMENEX.VideoDownloader.ViewModels;
    using global::TORMENEX.VideoDownloader.ViewModels.Common;
    using global::TORMENEX.VideoDownloader.ViewModels.Settings;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;

    /// <summary>
    /// Copies the stored settings into the settings window's view model; every part of the window
    /// is refreshed from the business layer's settings on each run.
    /// </summary>
    public class LoadSettingsCommand : BaseSettingsCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Both are read once and reused by the field copies below; the helper methods fetch
            // the settings and view model again for themselves.
            var settingsModel = settingsModule.Settings;
            var viewModel = this.viewModel;

            // Each list is filled before its Assign step because the Assign methods search the
            // freshly filled lists. Reversing the order would search old entries, or an empty list
            // on a first run, where First and Last throw.
            this.LoadMediaFormats();
            this.FillUpdatePeriods();
            this.AssignUpdatePeriodViewModelFromModel();
            this.FillDefaultVideoQualities();
            this.AssignDefaultVideoQualityViewModelFromModel();

            #region general
            viewModel.IfFileExistsPromptMe = settingsModel.IfFileExistsPromptMe;
            viewModel.IfFileExistsAllwaysGenerateNewName = settingsModel.IfFileExistsAllwaysGenerateNewName;
            viewModel.IfFileExistsAllwaysOverwrite = settingsModel.IfFileExistsAllwaysOverwrite;
            viewModel.DefaultFolderToSaveDownloads = settingsModel.DefaultFolderToSaveDownloads;
            viewModel.SaveRecentUrls = settingsModel.SaveRecentUrls;
            viewModel.SaveRecentFolders = settingsModel.SaveRecentFolders;
            viewModel.SaveRecentSearchKeywords = settingsModel.SaveRecentSearchKeywords;
            #endregion
            #region update
            viewModel.CheckForUpdatesAutomatically = settingsModel.CheckForUpdatesAutomatically;
            #endregion
            #region integration
            viewModel.EnableIEExtension = settingsModel.EnableIEExtension;
            viewModel.EnableFirefoxExtension = settingsModel.EnableFirefoxExtension;
            viewModel.EnableChromeExtension = settingsModel.EnableChromeExtension;
            #endregion
            #region network
            viewModel.DirectInternetConnection = settingsModel.DirectInternetConnection;
            viewModel.ManualProxyConfiguration = settingsModel.ManualProxyConfiguration;
            viewModel.ProxyServer = settingsModel.ProxyServer;
            // The port and the download limit are numbers in the model but text in the view model,
            // so a port of 8080 becomes "8080".
            viewModel.ProxyPort = settingsModel.ProxyPort.ToString();
            viewModel.ProxyUser = settingsModel.ProxyUser;
            viewModel.ProxyPassword = settingsModel.ProxyPassword;
            viewModel.MaximumNumberOfSimultaneousDownloads = settingsModel.MaximumNumberOfSimultaneousDownloads.ToString();
            #endregion
            #region search
            viewModel.DoubleClickSearchResultOpenOriginalWebPage = settingsModel.DoubleClickSearchResultOpenOriginalWebPage;
            viewModel.DoubleClickSearchDownloadVideo = settingsModel.DoubleClickSearchDownloadVideo;
            viewModel.DoubleClickSearchPlayVideo = settingsModel.DoubleClickSearchPlayVideo;
            #endregion

            // The licence check runs only when no valid licence is installed, and a passing check
            // accepts the settings as OK does.
            if (!License.IsValidLicenseAvailable())
                this.CheckLicense(settingsModel.CheckForUpdatePeriod);
        }

        /// <summary>
        /// Reads the installed licence again; no licence server is asked.
        /// </summary>
        private void CheckLicense(UpdatePeriod updatePeriod)
        {
            if (License.IsValidLicenseAvailable())
                this.viewModel.OKCommand.Execute(null);
        }

        private void FillDefaultVideoQualities()
        {
            var model = settingsModule.Settings;

            var viewModel = this.viewModel;
            // Clearing first keeps repeated runs from adding each quality a second time.
            viewModel.DefaultVideoQualities.Clear();
            foreach (var videoQuality in model.DefaultVideoQualities)
                viewModel.DefaultVideoQualities.Add(new DefaultVideoQualityViewModel(videoQuality));
        }

        private void AssignDefaultVideoQualityViewModelFromModel()
        {
            var model = settingsModule.Settings;
            var viewModel = this.viewModel;

            // Picks the quality whose Height equals the stored value cast to int?. If none
            // matches, the last listed quality is used. With heights 1080, 720 and 480, a stored
            // 720 selects 720, while a stored 360 falls back to 480. Last throws if the list is
            // empty.
            viewModel.DefaultVideoQuality =
                viewModel.DefaultVideoQualities.Cast<DefaultVideoQualityViewModel>().FirstOrDefault(vq => vq.Height == (int?)model.DefaultVideoQuality) ??
                viewModel.DefaultVideoQualities.Cast<DefaultVideoQualityViewModel>().Last();
        }

		/// <summary>
		/// Lists the update periods of the settings in their order.
		/// </summary>
		private void FillUpdatePeriods()
        {
            var model = settingsModule.Settings;
            var viewModel = this.viewModel;

            // As with the qualities, clearing keeps repeated runs from listing each period twice.
            viewModel.CheckForUpdatePeriods.Clear();
            foreach (var updatePeriod in model.CheckForUpdatePeriods.Items)
                viewModel.CheckForUpdatePeriods.Add(new UpdatePeriodViewModel(updatePeriod));
        }

        private void AssignUpdatePeriodViewModelFromModel()
        {
            var model = settingsModule.Settings;
            var viewModel = this.viewModel;

            // First throws unless the stored period's ID is one of the listed periods'.
            viewModel.CheckForUpdatePeriod = viewModel.CheckForUpdatePeriods.Cast<UpdatePeriodViewModel>().First(period => ((UpdatePeriod)period.Value).ID == model.CheckForUpdatePeriod.ID);
        }

        #region library load

        private void LoadMediaFormats()
        {
            var model = settingsModule.MediaFormatsAndPresets;

            // The existing category collection is passed and refilled in place, so the view model
            // keeps the same collection object.
            var viewModel = this.viewModel.MediaFormatsAndPresets.MediaFormatCategories;
            LoadSettingsCommand.LoadMediaFormatCategoriesAndFormatsAndPresets(model, viewModel);
        }

        /// <summary>
        /// Rebuilds the category collection from the model; only active formats are shown.
        /// </summary>
        internal static void LoadMediaFormatCategoriesAndFormatsAndPresets(MediaFormatsAndPresets model, MediaFormatCategoryCollectionViewModel viewModel)
        {
            // Every category, format and preset is rebuilt from the model, so nothing from an
            // earlier run remains.
            viewModel.Clear();

            foreach (var category in model.MediaFormatCategories.Items)
            {
                var categoryViewModel = new MediaFormatCategoryViewModel(category);

                // Inactive formats are skipped, but their category is still added, even with an
                // empty Formats list.
                foreach (var format in category.Formats.Items.Where(f => f.IsActive))
                {
                    var formatViewModel = new MediaFormatViewModel(format);
                    LoadSettingsCommand.LoadMediaFormat(model, formatViewModel);

                    categoryViewModel.Formats.Add(formatViewModel);
                }

                viewModel.Add(categoryViewModel);
            }
        }

        /// <summary>
        /// Adds the format's presets in the order of their Index.
        /// </summary>
        internal static void LoadMediaFormat(MediaFormatsAndPresets model, MediaFormatViewModel mediaFormatViewModel)
        {
            // The format is found again in the model by the view model's ID. If it is not found,
            // no presets are added and the format stays in the list without any.
            var mediaFormat = model.FindFormatByID(((MediaFormat)mediaFormatViewModel.Value).ID);

            if (mediaFormat != null)
                foreach (var mediaPreset in mediaFormat.Presets.Items.OrderBy(preset => preset.Index))
                {
                    // The preset view model starts with only the preset's ID.
                    // MediaPresetModelToViewModel then fills it from the preset and the whole
                    // model before it is added.
                    var mediaPresetViewModel = new MediaPresetViewModel(mediaPreset.ID);

                    MediaPresetCommand.MediaPresetModelToViewModel(mediaPresetViewModel, mediaPreset, model);

                    mediaFormatViewModel.Presets.Add(mediaPresetViewModel);
                }
        }

        #endregion
    }
}
