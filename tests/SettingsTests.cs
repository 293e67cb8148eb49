using System.Linq;
using Ninject;
using TORMENEX.VideoDownloader;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Presenters;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Settings;
using Xunit;

namespace TORMENEX.Tests
{
    /// <summary>
    /// The settings tab and the preset dialog as the program's start joins them: the settings
    /// presenter loads the stored settings into its view model, and its commands save them.
    /// </summary>
    [Collection("ProcessingProvider")]
    public class SettingsTests
    {
        /// <summary>
        /// A new start of the program: the business logic with its stored settings, the kernel,
        /// and the settings presenter's Init.
        /// </summary>
        static SettingsViewModel Start()
        {
            var logic = new BusinessLogic();
            logic.SettingsModule.Load();
            logic.SettingsModule.LoadMediaFormatsAndSettings();
            var kernel = Connector.Connect(logic);
            kernel.Get<SettingsPresenter>().Init();
            return kernel.Get<SettingsViewModel>();
        }

        [Fact]
        public void SettingsChangedInTheViewModelAreSavedAndComeBack()
        {
            var settings = Start();
            try
            {
                settings.DefaultFolderToSaveDownloads = "/tmp/videos";
                settings.DirectInternetConnection = false;
                settings.ManualProxyConfiguration = true;
                settings.ProxyServer = "proxy.invalid";
                settings.ProxyPort = "3128";
                settings.MaximumNumberOfSimultaneousDownloads = "3";
                settings.DoubleClickSearchDownloadVideo = true;
                settings.DefaultVideoQuality = settings.DefaultVideoQualities.Cast<DefaultVideoQualityViewModel>().Single(q => q.Height == 720);
                settings.CheckForUpdatePeriod = (UpdatePeriodViewModel)settings.CheckForUpdatePeriods.First();
                settings.OKCommand.Execute(null);

                var again = Start();
                Assert.Equal("/tmp/videos", again.DefaultFolderToSaveDownloads);
                Assert.True(again.ManualProxyConfiguration);
                Assert.False(again.DirectInternetConnection);
                Assert.Equal("proxy.invalid", again.ProxyServer);
                Assert.Equal("3128", again.ProxyPort);
                Assert.Equal("3", again.MaximumNumberOfSimultaneousDownloads);
                Assert.True(again.DoubleClickSearchDownloadVideo);
                Assert.Equal(720, again.DefaultVideoQuality.Height);
                Assert.Same(again.CheckForUpdatePeriods.First(), again.CheckForUpdatePeriod);
            }
            finally
            {
                // A business logic that has loaded nothing saves the default settings.
                new BusinessLogic().SettingsModule.Save();
            }
        }
    }
}
