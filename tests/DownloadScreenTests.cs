/*
 * Runs the downloads screen end to end against real downloads. Each test builds a new
 * BusinessLogic and wires it through Connector.Connect into a Ninject kernel, then points the
 * default save folder at a unique temporary directory. The presenter and view model come from that
 * kernel. Tests add links through DownloadPresenter or DownloadTaskPresenter, poll the logic and
 * the rows with WebTests.WaitUntil until downloads finish, and check saved files with
 * WebTests.Probe. Dispose stops every download and waits for the processing count to reach zero
 * before deleting the folder, so no job is still writing into it.
 */
using System;
using System.IO;
using System.Linq;
using Ninject;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Commands.Download;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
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
        /// <summary>
        /// The Guid in "N" form makes the folder unique for each test instance. xUnit creates a new
        /// instance for every test, so tests never share saved files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "tormenex-screen-" + Guid.NewGuid().ToString("N"));
        private readonly BusinessLogic logic = new BusinessLogic();
        private readonly IKernel kernel;
        private readonly DownloadPresenter presenter;
        private readonly DownloadViewModel viewModel;

        public DownloadScreenTests(SitesFixture sites)
        {
            this.sites = sites;
            Directory.CreateDirectory(folder);
            // The presenter and view model are resolved from the kernel built over this same
            // BusinessLogic. The settings and downloads the tests inspect are therefore the ones
            // the screen acts on.
            kernel = Connector.Connect(logic);
            logic.SettingsModule.Settings.DefaultFolderToSaveDownloads = folder;
            presenter = kernel.Get<DownloadPresenter>();
            // Init runs before any test uses the presenter. The view model comes from the same
            // kernel, and the tests expect rows the presenter adds to appear in its Items.
            presenter.Init();
            viewModel = kernel.Get<DownloadViewModel>();
        }

        public void Dispose()
        {
            logic.DownloadsModule.StopAll();
            // The recursive delete runs only after every stopped job has ended, so no job still
            // holds or writes files in the folder.
            WebTests.WaitUntil(() => logic.DownloadsModule.ProcessingItemsCount == 0);
            Directory.Delete(folder, true);
        }

        ProcessingFileViewModel Row(int index)
        {
            // Items holds rows of a more general type. The cast assumes every row is a
            // ProcessingFileViewModel and throws InvalidCastException otherwise.
            return (ProcessingFileViewModel)viewModel.Items[index];
        }

        string[] ListedIDs()
        {
            // Keeps the list's current order, so comparing against this array checks order as well
            // as content.
            return viewModel.Items.Select(row => row.ID).ToArray();
        }

        /// <summary>
        /// A small file straight from the site, as a link added by hand.
        /// </summary>
        ProcessingFileViewModel AddDirect(string file)
        {
            // Builds the link from the site fixture's base URL under media/. Taking the last row
            // assumes the presenter appends each new download to the end of Items.
            presenter.CreateDownloadFromUrl(sites.Site.BaseUrl + "media/" + file);
            return Row(viewModel.Items.Count - 1);
        }

        [Fact]
        public void AddedLinkIsListedAndItsDownloadCompletes()
        {
            presenter.CreateDownloadFromUrl("https://www.youtube.com/watch?v=ktChn002hHh");

            // Row(0) is this download because a new test instance starts with an empty list.
            var row = Row(0);
            Assert.Equal("Quick pasta in ten minutes", row.Description);
            // The logic's completion flag is awaited first, then the row is polled separately,
            // because its progress and status text are checked on their own.
            WebTests.WaitUntil(() => logic.DownloadsModule.IsProcessingFileCompleted(row.ID));
            WebTests.WaitUntil(() => row.Progress == 100 && row.Status == "Completed");
            // With no quality set, the saved file is expected to hold a 1080 video stream and an
            // audio stream.
            Assert.Equal("video 1080;audio", WebTests.Probe(Path.Combine(folder, row.FileName)));
        }
    

        [Fact]
        public void VideoAt720OrFromAnotherSiteIsOneStreamWithoutAMergeStage()
        {
            // The quality is set before the task presenter is resolved. At 720, the YouTube link
            // yields a single Download stage, the same as the Dailymotion link. At default
            // quality, the playlist test gets a Download stage followed by a Merge stage.
            logic.SettingsModule.Settings.DefaultVideoQuality = VideoQuality.p720;
            var taskPresenter = kernel.Get<DownloadTaskPresenter>();

            // Single fails the test if a link yields no file or more than one.
            var youtube = taskPresenter.CreateProcessingFiles(DownloadTaskSourceType.URL, "https://www.youtube.com/watch?v=ktChn002hHh").Single();
            var dailymotion = taskPresenter.CreateProcessingFiles(DownloadTaskSourceType.QuickAdd, "https://www.dailymotion.com/video/x1pgl4a").Single();
            Assert.Equal(new[] { ProcessingFileStage.Download }, youtube.ProcessingDatas.Select(data => data.Stage).ToArray());
            Assert.Equal(new[] { ProcessingFileStage.Download }, dailymotion.ProcessingDatas.Select(data => data.Stage).ToArray());

            // Files built by DownloadTaskPresenter become rows only when passed to the main
            // presenter's Download, so Row(0) is the YouTube file.
            presenter.Download(new[] { youtube });
            WebTests.WaitUntil(() => logic.DownloadsModule.IsProcessingFileCompleted(youtube.ID));
            WebTests.WaitUntil(() => Row(0).Progress == 100 && Row(0).Status == "Completed");
            Assert.Equal("video 720;audio", WebTests.Probe(Path.Combine(folder, Row(0).FileName)));
        }

        [Fact]
        public void BatchOfTwoLinesGivesTwoDownloadsThatComplete()
        {
            // As the add-download dialog's multi-line box gives it to OK.
            var files = kernel.Get<DownloadTaskPresenter>().CreateProcessingFiles(DownloadTaskSourceType.BatchURLs, "https://www.dailymotion.com/video/x1pgl4a\r\nhttps://www.facebook.com/video.php?v=10153231379946729");
            // The two links are separated by CRLF, and BatchURLs yields one file per line.
            Assert.Equal(2, files.Length);

            presenter.Download(files);
            // Rows appear in the same order as the files passed to Download.
            Assert.Equal(files.Select(file => file.ID), ListedIDs());
            // Assert.All runs each wait in turn, so the test ends only after both downloads
            // complete.
            Assert.All(files, file => WebTests.WaitUntil(() => logic.DownloadsModule.IsProcessingFileCompleted(file.ID)));
        }

        [Fact]
        public void StoppedRowHasItsStartButtonAskedAgainAndEnabled()
        {
            var clip = AddDirect("clip.mp4");
            // Counts requeries of the start command. The handler is attached before the stop so
            // that the requery caused by the stop is counted.
            int requeries = 0;
            clip.DownloadControlStartCommand.CanExecuteChanged += (sender, e) => requeries++;
            // Waiting for received bytes means the stop acts on a download that has actually
            // begun.
            WebTests.WaitUntil(() => clip.ProcessedSize > 0);

            clip.DownloadControlStopCommand.Execute(null);
            WebTests.WaitUntil(() => requeries > 0);
            Assert.True(clip.DownloadControlStartCommand.CanExecute(null));
        }

        [Fact]
        public void PlaylistAndUserPageGiveADownloadForEachVideoAndBadTextGivesNone()
        {
            var taskPresenter = kernel.Get<DownloadTaskPresenter>();

            var playlist = taskPresenter.CreateProcessingFiles(DownloadTaskSourceType.PlaylistID, "https://www.youtube.com/playlist?list=PLgUitArFoRbEgInNeRs01");
            Assert.Equal(new[] { "Guitar basics: first chords", "Acoustic guitar strumming patterns", "Fingerstyle guitar for beginners" }, playlist.Select(file => file.Description));
            Assert.All(playlist, file => Assert.Equal(new[] { ProcessingFileStage.Download, ProcessingFileStage.Merge }, file.ProcessingDatas.Select(data => data.Stage).ToArray()));
            Assert.Equal(6, taskPresenter.CreateProcessingFiles(DownloadTaskSourceType.UserIDUploads, "https://www.youtube.com/user/GuitarLessonsDaily").Length);
            Assert.Empty(taskPresenter.CreateProcessingFiles(DownloadTaskSourceType.URL, "https://www.youtube.com/watch?v=noSuchVid01"));
            // A dialog that converts lacks its required fields until a format and a preset are chosen.
            Assert.True(new DownloadTaskViewModel { SourceType = "URL", SourceValue = "x", ShouldHideSourceQuality = true, ShouldConvertToFormat = true }.AreRequiredFieldsNotFilled);
        }

        [Fact]
        public void StoredListComesBackFiltered()
        {
            var clip = AddDirect("clip.mp4");
            var thumb = AddDirect("thumb.jpg");
            // Only the view model's rows are cleared and the stored downloads stay, so the load
            // below must bring them back from storage.
            viewModel.Items.Clear();

            // The command takes an object array holding a filter text and a flag. The folder's
            // name as filter matches both downloads, and they come back in reverse order of
            // adding.
            viewModel.LoadStoredDownloadsCommand.Execute(new object[] { Path.GetFileName(folder), true });
            Assert.Equal(new[] { thumb.ID, clip.ID }, ListedIDs());

            // The Guid makes the filter match no stored download, so the list stays empty.
            viewModel.LoadStoredDownloadsCommand.Execute(new object[] { "no such download " + Guid.NewGuid(), true });
            Assert.Empty(viewModel.Items);
        }

        [Fact]
        public void StopRemoveCompletedAndRemoveAllReachTheStore()
        {
            var thumb = AddDirect("thumb.jpg");
            var clip = AddDirect("clip.mp4");
            // thumb is awaited until completed while clip has only begun. Clip is therefore the
            // row stopped, and thumb the row removed as completed.
            WebTests.WaitUntil(() => logic.DownloadsModule.IsProcessingFileCompleted(thumb.ID) && clip.ProcessedSize > 0);

            viewModel.DownloadControlStopCommand.Execute(new[] { clip });
            WebTests.WaitUntil(() => clip.CanStart);
            Assert.Equal("Stopped", clip.Status);
            // Reads the stored copy rather than the row, so the stop must have reached storage.
            Assert.Equal(ProcessingStatus.Stopped, logic.DownloadsModule.FindByIDInDataStorage(clip.ID).GetActiveProcessingData().Status);

            // Only the completed thumb leaves both the list and the store; the stopped clip stays.
            viewModel.DownloadControlRemoveCompletedCommand.Execute(null);
            Assert.Equal(new[] { clip.ID }, ListedIDs());
            Assert.Null(logic.DownloadsModule.FindByIDInDataStorage(thumb.ID));

            // Remove all empties the list and also deletes the stopped clip from storage.
            viewModel.DownloadControlRemoveAllCommand.Execute(null);
            Assert.Empty(viewModel.Items);
            Assert.Null(logic.DownloadsModule.FindByIDInDataStorage(clip.ID));
        }

        [Fact]
        public void LinkListIsSavedAndLoadedAgain()
        {
            // One link on the site fixture and one YouTube link. Both the saved file and the
            // reloaded rows must keep this order.
            var links = new[] { sites.Site.BaseUrl + "media/thumb.jpg", "https://www.youtube.com/watch?v=gTrLsn01aAa" };
            foreach (var link in links)
                presenter.CreateDownloadFromUrl(link);
            var list = Path.Combine(folder, "links.txt");

            ((DownloadControlSaveUrlListCommand)viewModel.DownloadControlSaveUrlListCommand).SaveUrlList(list);
            // Emptying the list between saving and loading means the rows checked below come only
            // from the saved file.
            viewModel.DownloadControlRemoveAllCommand.Execute(null);
            ((DownloadControlLoadUrlListCommand)viewModel.DownloadControlLoadUrlListCommand).LoadUrlList(list);

            // The saved file holds one link per line.
            Assert.Equal(links, File.ReadAllLines(list));
            Assert.Equal(links, viewModel.Items.Cast<ProcessingFileViewModel>().Select(row => row.Url));
        }
    }
}
