/*
 * Each test starts the program again with Start: a new business logic loads the stored settings
 * and media formats, the kernel is connected to it, and the settings presenter's Init fills the
 * view model. A value is changed and saved through OKCommand or SaveIfNeed, then read back from a
 * second Start. Preset tests drive InitCollections and ConfirmDialog on the preset presenter the
 * way the dialog's buttons would. Dispose puts presets and settings back after every test, so each
 * test begins from the same stored state.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Ninject;
using TORMENEX.Common;
using TORMENEX.VideoDownloader;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Commands.Settings;
using TORMENEX.VideoDownloader.IE;
using TORMENEX.VideoDownloader.Presenters;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Settings;
using Xunit;

namespace TORMENEX.Tests
{
    /// <summary>
    /// The settings tab and the preset dialog as the program's start joins them: the settings
    /// presenter loads the stored settings into its view model, and its commands save them. The
    /// dialogs themselves need WPF; the tests run what their buttons run. The settings saved
    /// turn the browser integration on or off in Mono's emulated registry.
    /// </summary>
    [Collection("ProcessingProvider")]
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Kept so the connection test can point the sites variable back at the fixture's own
        /// address after aiming it at a closed port.
        /// </summary>
        private readonly SitesFixture sites;

        public SettingsTests(SitesFixture sites)
        {
            this.sites = sites;
        }

        /// <summary>
        /// The stored settings and presets go back to the defaults: a business logic that has
        /// loaded nothing saves the default settings, and Reset all gives the built-in presets.
        /// </summary>
        public void Dispose()
        {
            var settings = Start().Get<SettingsViewModel>();
            // Reset all runs before OK, so the presets that get saved are the built-in ones and
            // not ones a test added.
            settings.ResetAllPresetCommand.Execute(null);
            settings.OKCommand.Execute(null);
            // Comes after the OK save, so the defaults it writes replace what OK just stored and
            // are what the next Start loads.
            new BusinessLogic().SettingsModule.Save();
        }

        /// <summary>
        /// A new start of the program: the business logic with its stored settings, the kernel,
        /// and the settings presenter's Init.
        /// </summary>
        static IKernel Start()
        {
            var logic = new BusinessLogic();
            // Both loads come before Connect and Init, so the view model that Init fills reflects
            // what is stored rather than values still unloaded.
            logic.SettingsModule.Load();
            logic.SettingsModule.LoadMediaFormatsAndSettings();
            var kernel = Connector.Connect(logic);
            // Init copies the loaded values into the SettingsViewModel that later Get calls on
            // this kernel return, and the tests read and change that view model.
            kernel.Get<SettingsPresenter>().Init();
            return kernel;
        }

        /// <summary>
        /// Searches every category for the one format described as MP4; Single fails the test if
        /// there are none or several. The preset tests select it before they run preset commands on
        /// it.
        /// </summary>
        static MediaFormatViewModel SelectMP4(SettingsViewModel settings)
        {
            var format = settings.MediaFormatsAndPresets.MediaFormatCategories.Cast<MediaFormatCategoryViewModel>()
                .SelectMany(c => c.Formats).Cast<MediaFormatViewModel>().Single(f => f.Description == "MP4");
            settings.MediaFormatsAndPresets.SelectedFormat = format;
            return format;
        }

        /// <summary>
        /// Copies the presets in their current order, so an index such as [1] names a position in
        /// the list at the moment of the call.
        /// </summary>
        static MediaPresetViewModel[] Presets(MediaFormatViewModel format)
        {
            return format.Presets.Cast<MediaPresetViewModel>().ToArray();
        }

        /// <summary>
        /// Changes every kind of setting the tab holds, saves with OK, then reads them back after a
        /// new Start.
        /// </summary>
        [Fact]
        public void SettingsChangedInTheViewModelAreSavedAndComeBack()
        {
            var settings = Start().Get<SettingsViewModel>();
            settings.DefaultFolderToSaveDownloads = "/tmp/videos";
            settings.DirectInternetConnection = false;
            settings.ManualProxyConfiguration = true;
            settings.ProxyServer = "proxy.invalid";
            settings.ProxyPort = "3128";
            settings.DoubleClickSearchDownloadVideo = true;
            settings.EnableIEExtension = settings.EnableFirefoxExtension = true;
            settings.DefaultVideoQuality = settings.DefaultVideoQualities.Cast<DefaultVideoQualityViewModel>().Single(q => q.Height == 720);
            settings.CheckForUpdatePeriod = (UpdatePeriodViewModel)settings.CheckForUpdatePeriods.First();
            settings.OKCommand.Execute(null);

            var again = Start().Get<SettingsViewModel>();
            Assert.Equal("/tmp/videos", again.DefaultFolderToSaveDownloads);
            Assert.True(again.ManualProxyConfiguration);
            Assert.False(again.DirectInternetConnection);
            Assert.Equal("proxy.invalid", again.ProxyServer);
            Assert.Equal("3128", again.ProxyPort);
            Assert.True(again.DoubleClickSearchDownloadVideo);
            // Both the registry state and the view model flag must be true, so a flag that only
            // round-trips without registering the integration fails.
            Assert.True(ExtensionManager.IsRegistered() == true && again.EnableIEExtension == true);
            Assert.True(Firefox.IsRegistered() == true && again.EnableFirefoxExtension == true);
            Assert.Equal(720, again.DefaultVideoQuality.Height);
            // Compared by reference with the first entry of the new list, so the stored period
            // must map back onto that list's own object.
            Assert.Same(again.CheckForUpdatePeriods.First(), again.CheckForUpdatePeriod);
        }

        /// <summary>
        /// Here SaveIfNeed stores, not OK. The stored values show that the view model's strings are
        /// parsed, "2" to 2 and "8080" to 8080, and that a manual proxy turns direct connection
        /// off.
        /// </summary>
        [Fact]
        public void SaveIfNeedStoresTheDownloadsAndTheProxyTheViewModelHolds()
        {
            var kernel = Start();
            var settings = kernel.Get<SettingsViewModel>();
            settings.MaximumNumberOfSimultaneousDownloads = "2";
            settings.ManualProxyConfiguration = true;
            settings.ProxyServer = "proxy.invalid";
            settings.ProxyPort = "8080";
            kernel.Get<SettingsPresenter>().SaveIfNeed();

            // Read from the same kernel's business logic before any new start; the last assertion
            // then checks the same value through a fresh Start.
            var stored = kernel.Get<BusinessLogic>().SettingsModule.Settings;
            Assert.Equal(2, stored.MaximumNumberOfSimultaneousDownloads);
            Assert.False(stored.DirectInternetConnection);
            Assert.Equal(8080, stored.ProxyPort);
            Assert.Equal("2", Start().Get<SettingsViewModel>().MaximumNumberOfSimultaneousDownloads);
        }

        [Fact]
        public void PresetAddedMovedMadeDefaultAndDeletedIsStoredSoAndResetBringsBackTheCatalogue()
        {
            var kernel = Start();
            var settings = kernel.Get<SettingsViewModel>();
            var mp4 = SelectMP4(settings);
            // Captured before any change, so the positions after the reload and the result of
            // Reset all can be compared with the catalogue.
            var builtIn = Presets(mp4);

            // The dialog, as Add opens it: the codec chosen fills the lists that depend on it.
            var presetPresenter = kernel.Get<SettingsMediaPresetPresenter>();
            // A new ID, so the preset can be found again after the save and after its deletion.
            var preset = new MediaPresetViewModel(ObjectID.GenerateNewID());
            presetPresenter.InitCollections(mp4, preset);
            var dialog = kernel.Get<SettingsMediaPresetViewModel>();
            // No codec is chosen yet, so the list of sizes starts empty.
            Assert.Empty(dialog.VideoWidthHeights);
            dialog.Name = "Mine";
            dialog.IsEnabledVideoSettings = true;
            dialog.VideoFormatCodec = dialog.VideoFormatCodecs.Single(c => c.Description == "H.264");
            // Choosing a codec fills the sizes and selects the first one.
            Assert.Same(dialog.VideoWidthHeights.First(), dialog.VideoWidthHeight);
            dialog.VideoWidthHeight = dialog.VideoWidthHeights.Single(s => s.Description == "1280x720");
            // True means the dialog's values were accepted and the preset joined MP4's list, which
            // the count of built-ins plus one confirms later.
            Assert.True(presetPresenter.ConfirmDialog(null, mp4, preset));

            // With n built-ins, the new preset is added at index n and moved up to n - 1. After
            // the reload the assertions expect n + 1 presets with it still at n - 1, so deleting
            // the first built-in changes neither the count nor that position.
            settings.MoveUpPresetCommand.Execute(preset);
            settings.DefaultPresetCommand.Execute(preset);
            settings.DeletePresetCommand.Execute(builtIn[0]);
            settings.OKCommand.Execute(null);

            var again = Start().Get<SettingsViewModel>();
            var presets = Presets(SelectMP4(again));
            var mine = presets[builtIn.Length - 1];
            Assert.Equal(builtIn.Length + 1, presets.Length);
            // Only codec and size were set in the dialog, so the last two values in the
            // description are the dialog's defaults.
            Assert.Equal(new[] { preset.ID, "Mine", "H.264, 1280x720, 15, 256" }, new[] { mine.ID, mine.Name, mine.Description });
            // Only the new preset is marked default, so making it default cleared the flag on the
            // built-in that held it.
            Assert.Equal(new[] { mine }, presets.Where(p => p.IsDefault));

            // Deleting the user's own preset and saving removes its ID from the next load.
            again.DeletePresetCommand.Execute(mine);
            again.OKCommand.Execute(null);
            Assert.DoesNotContain(preset.ID, Presets(SelectMP4(Start().Get<SettingsViewModel>())).Select(p => p.ID));

            // Reset gives a built-in preset its settings again; Reset all drops the user's own.
            again = Start().Get<SettingsViewModel>();
            mp4 = SelectMP4(again);
            // Reset is checked before any save: it puts back the catalogue name at once in the
            // loaded list.
            Presets(mp4)[1].Name = "Changed";
            again.ResetPresetCommand.Execute(Presets(mp4)[1]);
            Assert.Equal(builtIn[1].Name, Presets(mp4)[1].Name);
            // After Reset all and OK, the stored list matches the catalogue by name and
            // description, and the first preset is the default again.
            again.ResetAllPresetCommand.Execute(null);
            again.OKCommand.Execute(null);
            presets = Presets(SelectMP4(Start().Get<SettingsViewModel>()));
            Assert.Equal(builtIn.Select(p => p.Name + p.Description), presets.Select(p => p.Name + p.Description));
            Assert.True(presets[0].IsDefault);
        }

        /// <summary>
        /// ConfirmDialog refuses twice: first audio without a name, then a name with video on but
        /// no video codec. Neither attempt adds the preset to the format.
        /// </summary>
        [Fact]
        public void PresetWithoutARequiredFieldIsRefused()
        {
            var kernel = Start();
            var mp4 = SelectMP4(kernel.Get<SettingsViewModel>());
            var presetPresenter = kernel.Get<SettingsMediaPresetPresenter>();
            var dialog = kernel.Get<SettingsMediaPresetViewModel>();

            var preset = new MediaPresetViewModel(ObjectID.GenerateNewID());
            presetPresenter.InitCollections(mp4, preset);
            dialog.IsEnabledAudioSettings = true;
            dialog.AudioFormatCodec = dialog.AudioFormatCodecs.First();
            Assert.False(presetPresenter.ConfirmDialog(null, mp4, preset));

            dialog.Name = "Video without a codec";
            dialog.IsEnabledVideoSettings = true;
            Assert.False(presetPresenter.ConfirmDialog(null, mp4, preset));
            Assert.DoesNotContain(preset, mp4.Presets);
        }

        /// <summary>
        /// TestInternetConnection returns null when the site answers and non-null when it fails.
        /// The failure case points the sites variable at a port that was just freed, so nothing
        /// listens there.
        /// </summary>
        [Fact]
        public void ConnectionTestReachesTheStandInSiteAndFailsOnAClosedPort()
        {
            var settings = Start().Get<SettingsViewModel>();
            var connectionTest = (TestInternetConnectionCommand)settings.TestInternetConnectionCommand;
            Assert.Null(connectionTest.TestInternetConnection());

            // Port 0 lets the system pick a free port, and stopping the listener releases it, so
            // connecting to it is refused.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("TORMENEX_SITES_URL", "http://127.0.0.1:" + closedPort + "/");
            try
            {
                Assert.NotNull(connectionTest.TestInternetConnection());
            }
            finally
            {
                // Restored in finally, so later tests in the collection reach the fixture's server
                // even when the assertion fails.
                Environment.SetEnvironmentVariable("TORMENEX_SITES_URL", sites.Site.BaseUrl);
            }
        }
    }
}
