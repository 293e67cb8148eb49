using System;
using System.IO;
using System.Linq;
using Ninject;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Presenters;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using Xunit;

namespace TORMENEX.Tests
{
    /// <summary>
    /// The downloads screen as the program's start joins it: its presenter, view model and
    /// commands over the business logic, on the stand-in sites.
    /// </summary>
    [Collection("ProcessingProvider")]
    public class DownloadScreenTests : IDisposable
    {
        private readonly SitesFixture sites;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "tormenex-screen-" + Guid.NewGuid().ToString("N"));
        private readonly BusinessLogic logic = new BusinessLogic();
        private readonly DownloadPresenter presenter;
        private readonly DownloadViewModel viewModel;

        public DownloadScreenTests(SitesFixture sites)
        {
            this.sites = sites;
            Directory.CreateDirectory(folder);
            var kernel = Connector.Connect(logic);
            logic.SettingsModule.Settings.DefaultFolderToSaveDownloads = folder;
            presenter = kernel.Get<DownloadPresenter>();
            presenter.Init();
            viewModel = kernel.Get<DownloadViewModel>();
        }

        public void Dispose()
        {
            logic.DownloadsModule.StopAll();
            WebTests.WaitUntil(() => logic.DownloadsModule.ProcessingItemsCount == 0);
            Directory.Delete(folder, true);
        }

        ProcessingFileViewModel Row(int index)
        {
            return (ProcessingFileViewModel)viewModel.Items[index];
        }

        [Fact]
        public void AddedLinkIsListedAndItsDownloadCompletes()
        {
            presenter.CreateDownloadFromUrl("https://www.youtube.com/watch?v=ktChn002hHh");

            var row = Row(0);
            Assert.Equal("Quick pasta in ten minutes", row.Description);
            WebTests.WaitUntil(() => logic.DownloadsModule.IsProcessingFileCompleted(row.ID));
            WebTests.WaitUntil(() => row.Progress == 100 && row.Status == "Completed");
            Assert.Equal("video 1080;audio", WebTests.Probe(Path.Combine(folder, row.FileName)));
        }
    }
}
