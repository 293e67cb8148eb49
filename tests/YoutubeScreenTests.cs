/*
 * Drives the YouTube search screen end to end. Each test builds a kernel from a fresh
 * BusinessLogic, loads formats and settings, and initialises the download and YouTube presenters.
 * It then works the screen's view model through its hint fields and commands. Searches finish in
 * the background, so tests poll with WebTests.WaitUntil before asserting on result IDs, pages,
 * thumbnails and download rows. The collection attribute keeps these tests from running alongside
 * others that share the processing provider.
 */
using System;
using System.IO;
using System.Linq;
using Ninject;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.Presenters;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.VideoDownloader.ViewModels.Youtube;
using Xunit;

namespace TORMENEX.Tests
{
    /// <summary>
    /// The YouTube screen's view model and commands as the program's start joins them, over the
    /// stand-in sites.
    /// </summary>
    [Collection("ProcessingProvider")]
    public class YoutubeScreenTests : IDisposable
    {
        /// <summary>
        /// Shared fixture for the served sites; used here for the media folder whose thumbnail file
        /// the results must match.
        /// </summary>
        private readonly SitesFixture sites;
        /// <summary>
        /// Per-instance download folder under the temp path; the GUID suffix keeps separate runs
        /// from colliding. It is created in the constructor and deleted recursively in Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "tormenex-search-" + Guid.NewGuid().ToString("N"));
        private readonly BusinessLogic logic = new BusinessLogic();
        private readonly YoutubeViewModel screen;
        private readonly DownloadViewModel downloads;

        /// <summary>
        /// xUnit builds a new instance per test, so every test gets its own BusinessLogic, kernel
        /// and folder. Both view models are taken from the kernel after the two presenters are
        /// initialised.
        /// </summary>
        public YoutubeScreenTests(SitesFixture sites)
        {
            this.sites = sites;
            Directory.CreateDirectory(folder);
            IKernel kernel = Connector.Connect(logic);
            logic.SettingsModule.LoadMediaFormatsAndSettings();
            kernel.Get<DownloadPresenter>().Init();
            kernel.Get<YoutubePresenter>().Init();
            screen = kernel.Get<YoutubeViewModel>();
            downloads = kernel.Get<DownloadViewModel>();
        }

        /// <summary>
        /// Stops all downloads and waits until none is processing, so nothing is still writing into
        /// the folder when it is removed.
        /// </summary>
        public void Dispose()
        {
            logic.DownloadsModule.StopAll();
            WebTests.WaitUntil(() => logic.DownloadsModule.ProcessingItemsCount == 0);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Returns the one entry whose Value equals the string; Single throws on none or several,
        /// so a missing option fails the test at once.
        /// </summary>
        static ViewModelCollectionItem Item(ViewModelCollection list, string value)
        {
            return list.Single(i => (string)i.Value == value);
        }

        /// <summary>
        /// Keeps the displayed order, so the assertions check order as well as membership.
        /// </summary>
        static string[] Ids(ViewModelCollection watches)
        {
            return watches.Select(w => ((YoutubeWatch)w.Value).ID).ToArray();
        }

        /// <summary>
        /// The command returns before results arrive, so this blocks until the background load
        /// reports it is done.
        /// </summary>
        void Search(System.Windows.Input.ICommand command)
        {
            command.Execute(null);
            // The search ends its flags under the view model's lock.
            WebTests.WaitUntil(() => { lock (screen.SyncRoot) return !screen.IsSearching && screen.LoadWatchesProgress.StartsWith("Loaded all"); });
        }

        [Fact]
        public void SearchWithAFilterListsTheMatchingResultsWithTheirThumbnailsAndPagesOn()
        {
            // Search text combined with the hd feature and view-count sort.
            screen.ActiveWatchHint.Text = "guitar";
            screen.ActiveFeature.SelectedItem = Item(screen.Features, "hd");
            screen.ActiveSortBy.SelectedItem = Item(screen.SortBys, "video_view_count");
            Search(screen.YoutubeSearchCommand);

            // Four results on the first page and two pages in all, so paging stays enabled for
            // this filter combination.
            Assert.Equal(new[] { "gTrLsn05eEe", "gTrLsn01aAa", "gTrLsn02bBb", "gTrLsn04dDd" }, Ids(screen.Watches));
            Assert.Equal(new[] { "1", "2" }, screen.Pages.Select(p => p.Value));
            Assert.True(screen.DoesSupportPagingForTheSelectedFilters);
            // Every result must carry exactly the bytes of the served thumbnail.
            byte[] thumbnail = File.ReadAllBytes(Path.Combine(sites.Site.MediaFolder, "thumb.jpg"));
            Assert.All(screen.Watches.Cast<YoutubeWatchViewModel>(), w => Assert.Equal(thumbnail, w.ScreenShot));
            Assert.NotNull(((YoutubeWatchViewModel)screen.Watches[0]).YoutubePreviewCommand);

            // Browse reads ActivePage and fetches page 2, which holds the one remaining match.
            screen.ActivePage.Text = "2";
            Search(screen.YoutubeBrowseCommand);
            Assert.Equal(new[] { "gTrLsn06fFf" }, Ids(screen.Watches));

            // A new search starts again at the first page.
            Search(screen.YoutubeSearchCommand);
            Assert.Equal(4, screen.Watches.Count);

            // Clear empties both the screen's list and the module's underlying watch collection.
            screen.YoutubeClearCommand.Execute(null);
            Assert.Empty(screen.Watches);
            Assert.Empty(logic.YoutubeModule.Youtube.Watches.Items);
        }

        [Fact]
        public void TypingGivesSearchTextAndChannelHintsAndAChosenChannelListsItsVideos()
        {
            screen.ActiveWatchHint.Text = "how";
            // Hints arrive asynchronously after typing, so the test waits for the expected
            // suggestion.
            WebTests.WaitUntil(() => screen.WatchesHintList.Any(h => h.Description == "how rockets reach orbit"));

            // The search text is emptied so the channel alone is tested.
            screen.ActiveWatchHint.Text = "";
            screen.ActiveChannel.Text = "space";
            WebTests.WaitUntil(() => screen.ChannelsHintList.Count == 1 && screen.ChannelsHintList[0].Description == "Space Science Hub");
            // Counts CanExecuteChanged raises; selecting the channel and setting its text must
            // raise it exactly once.
            int requeries = 0;
            screen.YoutubeSearchCommand.CanExecuteChanged += (sender, e) => requeries++;
            screen.ActiveChannel.SelectedItem = screen.ChannelsHintList[0];
            screen.ActiveChannel.Text = "Space Science Hub";
            // With no search text, the chosen channel alone enables Search.
            Assert.Equal(1, requeries);
            Assert.True(screen.YoutubeSearchCommand.CanExecute(null));
            Search(screen.YoutubeSearchCommand);
            Assert.Equal(new[] { "spcSci02kKk", "spcSci03lLl", "spcSci01jJj" }, Ids(screen.Watches));
            // A channel listing reports no paging support.
            Assert.False(screen.DoesSupportPagingForTheSelectedFilters);
        }

        [Fact]
        public void ALinkHandedInListsItsVideosAndItsDownloadIsVideoToTheFirstVideoFormat()
        {
            // A playlist link typed as search text yields one hint per video in it, three here.
            screen.ActiveWatchHint.Text = "https://www.youtube.com/playlist?list=PLgUitArFoRbEgInNeRs01";
            WebTests.WaitUntil(() => screen.WatchesHintList.Count == 3);
            Assert.Equal("https://www.youtube.com/watch?v=gTrLsn01aAa", screen.WatchesHintList[0].Value);

            var media = screen.MediaInfoSourceHelperForDownloading;
            // The link also starts media info extraction; the wait covers extraction ending and a
            // video format being chosen.
            WebTests.WaitUntil(() => screen.ActiveMediaInfo != null && !screen.IsMediaInfoSourceExtracting && media.SelectedVideoFormat != null);
            Assert.Equal(DownloadTaskSourceType.PlaylistID, screen.ActiveMediaInfo.Source.SourceType);
            // The download defaults to video, with the first video format and no separate audio
            // format.
            Assert.Equal((int)MediaType.Video, media.MediaTypeForDownloadingCode);
            Assert.Equal("fMP4.mp4", media.SelectedVideoFormat);
            Assert.Null(media.SelectedAudioFormat);
        }

        [Fact]
        public void DownloadingASelectedResultListsItInTheDownloadsAndItCompletesInTheFolderChosenForIt()
        {
            screen.ActiveWatchHint.Text = "pasta";
            Search(screen.YoutubeSearchCommand);
            var result = (YoutubeWatchViewModel)screen.Watches.Single();
            // The folder set on the result decides where its download is written.
            result.Folder = folder;

            // The ribbon hands the list's selection to the command.
            screen.YoutubeDownloadCommand.Execute(new[] { result });

            // Exactly one download row appears, described by the video's title.
            var row = (ProcessingFileViewModel)downloads.Items.Single();
            Assert.Equal("Quick pasta in ten minutes", row.Description);
            WebTests.WaitUntil(() => logic.DownloadsModule.IsProcessingFileCompleted(row.ID));
            // The finished file in the chosen folder is checked by probing its streams.
            Assert.Equal("video 1080;audio", WebTests.Probe(Path.Combine(folder, row.FileName)));
        }

        [Fact]
        public void DoubleClickDownloadsTheSelectedResultWhenTheSettingsSaySo()
        {
            screen.ActiveWatchHint.Text = "pasta";
            Search(screen.YoutubeSearchCommand);
            var result = (YoutubeWatchViewModel)screen.Watches.Single();
            result.Folder = folder;
            // The double-click command takes no parameter and acts on ActiveWatch's selection.
            screen.ActiveWatch.SelectedItem = result;

            // With play off and download on, a double-click adds the selected result to the
            // downloads.
            logic.SettingsModule.Settings.DoubleClickSearchPlayVideo = false;
            logic.SettingsModule.Settings.DoubleClickSearchDownloadVideo = true;
            screen.YoutubeDoubleClickCommand.Execute(null);

            Assert.Equal("Quick pasta in ten minutes", downloads.Items.Single().Description);
        }
    }
}
