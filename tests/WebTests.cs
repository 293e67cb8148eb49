/*
 * Runs the download, merge and search providers against local sites that a fixture starts on a
 * free port, and checks finished files with ffprobe. Pushed jobs finish in the background, so
 * tests poll with WaitUntil until the data stops processing. Each test writes into its own
 * temporary folder, which Dispose deletes. The collection definition puts these tests, the
 * settings tests and the registry folder together, so none of them run in parallel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.Model.DomainModels;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.WEB;
using TORMENEX.VideoDownloader.WEB.Model.Core;
using VideoSites;
using Xunit;

namespace TORMENEX.Tests
{
    /// <summary>
    /// Starts the stand-in video sites on a free port and points the program at them.
    /// </summary>
    public sealed class SitesFixture : IDisposable
    {
        /// <summary>
        /// The running server; its BaseUrl goes into the environment variable and is the base for
        /// the media URLs the tests build.
        /// </summary>
        public StandInSite Site { get; private set; }

        public SitesFixture()
        {
            // Port 0 makes the system choose a free port; the listener stops at once so the server
            // can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Site = StandInSite.Start(port);
            // Set while the collection is being built, before any test creates a provider, so the
            // program's requests for the site addresses reach this server.
            Environment.SetEnvironmentVariable("TORMENEX_SITES_URL", Site.BaseUrl);
        }

        public void Dispose()
        {
            Site.Dispose();
        }
    }

    /// <summary>
    /// Points Mono's HKEY_LOCAL_MACHINE at a new temporary folder, before anything reads it.
    /// </summary>
    public sealed class MachineRegistryFixture
    {
        public MachineRegistryFixture()
        {
            // A random name under the temp folder gives each run an empty registry, so
            // registrations from an earlier run cannot show through.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName);
        }
    }

    /// <summary>
    /// Tests that push jobs share the stand-in sites and the static degree of parallelism, and
    /// those that reach the registry share its folder, so they run one after another.
    /// </summary>
    [CollectionDefinition("ProcessingProvider")]
    public class ProcessingProviderCollection : ICollectionFixture<SitesFixture>, ICollectionFixture<MachineRegistryFixture>
    {
    }

    /// <summary>
    /// Each test gets a fresh folder under the temp path, so its target files never meet those of
    /// another test.
    /// </summary>
    [Collection("ProcessingProvider")]
    public class WebTests : IDisposable
    {
        private readonly SitesFixture sites;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "tormenex-web-" + Guid.NewGuid().ToString("N"));

        public WebTests(SitesFixture sites)
        {
            this.sites = sites;
            Directory.CreateDirectory(folder);
            // Set on every construction, before any push, so every provider the test builds sees a
            // degree of five.
            ProcessingProvider.DegreeOfParallelismResolver = () => 5;
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Polls every 20 ms and fails the test once 60 seconds have passed with the condition
        /// still false.
        /// </summary>
        internal static void WaitUntil(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60), "timed out");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Opening with FileShare.None succeeds only when no other handle holds the file, so true
        /// means the downloader has closed it; any IOException counts as still busy.
        /// </summary>
        static bool CanOpenAlone(string file)
        {
            try
            {
                using (File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Streams of a media file as ffprobe reads them, e.g. "video 1080;audio".
        /// </summary>
        internal static string Probe(string file)
        {
            // Asks for each stream's type and height, one CSV line per stream. An audio stream has
            // no height, so its line ends with an empty field.
            var startInfo = new ProcessStartInfo("ffprobe", "-v error -show_entries stream=codec_type,height -of csv=p=0 \"" + file + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var ffprobe = Process.Start(startInfo))
            {
                // The output is read to its end before WaitForExit, so a full output pipe cannot
                // keep the process from exiting.
                string output = ffprobe.StandardOutput.ReadToEnd();
                ffprobe.WaitForExit();
                // Each line is trimmed, its commas become spaces and it is trimmed again, so
                // "video,1080" gives "video 1080" and "audio," gives "audio". The lines are joined
                // with semicolons.
                return string.Join(";", output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Trim().Replace(",", " ").Trim()));
            }
        }

        /// <summary>
        /// Pushes a one-part file into the test folder and blocks until the data stops processing.
        /// The file comes back through out, so callers can check the name and duration that the
        /// download set.
        /// </summary>
        DownloadData Download(string url, VideoQuality? quality, out ProcessingFile file)
        {
            var data = new DownloadData { Url = url, VideoQuality = quality };
            file = new ProcessingFile(data) { TargetFileFolder = folder };
            new DownloaderProvider().Push(file, data);
            WaitUntil(() => !data.IsProcessing);
            return data;
        }

        [Fact]
        public void DirectDownloadStoppedHalfwayResumesToTheWholeFile()
        {
            var provider = new DownloaderProvider();
            var data = new DownloadData { Url = sites.Site.BaseUrl + "media/clip.mp4?from=test" };
            var file = new ProcessingFile(data) { TargetFileFolder = folder };
            provider.Push(file, data);
            // Waits for the first bytes, then clears IsProcessing to stop the download midway.
            WaitUntil(() => data.ProcessedSize > 0);
            data.IsProcessing = false;
            // Waits until no provider work is left and the partial file is free, so the size check
            // and the second push see a settled file.
            WaitUntil(() => ProcessingProvider.TotalProcessingDatas == 0 && CanOpenAlone(file.GetTargetFile()));

            byte[] whole = File.ReadAllBytes(Path.Combine(sites.Site.MediaFolder, "clip.mp4"));
            Assert.Equal("clip.mp4", file.TargetFileName);
            // A length from 1 to one byte short of the whole shows that the stop left a real
            // partial file.
            Assert.InRange(new FileInfo(file.GetTargetFile()).Length, 1, whole.Length - 1);

            // The same file and data are pushed again; the target matching the source byte for
            // byte shows the second push completed it.
            provider.Push(file, data);
            WaitUntil(() => !data.IsProcessing);

            Assert.Equal(ProcessingStatus.Completed, data.Status);
            Assert.Equal(whole, File.ReadAllBytes(file.GetTargetFile()));
        }

        [Fact]
        public void FileDownloadCancelledByItsTokenEndsWithoutAnError()
        {
            var cancellation = new CancellationTokenSource();
            string target = Path.Combine(folder, "cancelled.mp4");
            var parameters = DownloaderSessionParameters.CreateForFile(new Uri(sites.Site.BaseUrl + "media/clip.mp4"), null, cancellation.Token, Encoding.UTF8, target, null);
            var session = new DownloaderSession(parameters);
            // The first progress report cancels the token, so the session stops early in the
            // transfer.
            session.ProgressOfDownloading = s => cancellation.Cancel();

            // Start returns a wait handle, and WaitOne blocks until it is signalled.
            session.Start().WaitOne();
            WaitUntil(() => CanOpenAlone(target));
            Thread.Sleep(200);

            // The error text is also passed as the message, so a failure shows what the session
            // reported; cancelling by token must leave it empty.
            Assert.True(string.IsNullOrEmpty(session.DownloadedResult.Error), session.DownloadedResult.Error);
        }

        [Fact]
        public void DirectDownloadOverALongerFileStartsAgainAfterTheRangeIsRefused()
        {
            // A zero-filled part is written under the target's name first, so the downloader meets
            // a file on disk before it starts. The test expects the server's exact bytes in its
            // place.
            File.WriteAllBytes(Path.Combine(folder, "thumb.jpg"), new byte[100000]);
            ProcessingFile file;
            DownloadData data = Download(sites.Site.BaseUrl + "media/thumb.jpg", null, out file);

            Assert.Equal(ProcessingStatus.Completed, data.Status);
            Assert.Equal(File.ReadAllBytes(Path.Combine(sites.Site.MediaFolder, "thumb.jpg")), File.ReadAllBytes(file.GetTargetFile()));

            // A page ignores the range and comes whole, so it replaces the part on disk.
            string page = sites.Site.BaseUrl + "www.youtube.com/user/KitchenCorner";
            // The target takes the last segment of the page address as its name, which is why the
            // 10-byte part is written under that name.
            File.WriteAllBytes(Path.Combine(folder, "KitchenCorner"), new byte[10]);
            Assert.Equal(ProcessingStatus.Completed, Download(page, null, out file).Status);
            // The page is fetched again with WebClient and compared byte for byte, so the server
            // must send the same page both times.
            Assert.Equal(new WebClient().DownloadData(page), File.ReadAllBytes(file.GetTargetFile()));
        }

        [Fact]
        public void YoutubeLinkDownloadsTheVideoAndAudioStreamsOfTheWantedQualityWhichMergeIntoOneFile()
        {
            // The merge is attached to the file from the start, but only the download is pushed
            // here; the merge gets its own push later.
            var data = new DownloadData { Url = "https://www.youtube.com/watch?v=gTrLsn01aAa", VideoQuality = VideoQuality.p1080 };
            var merge = new MergeData();
            var file = new ProcessingFile(data, merge) { TargetFileFolder = folder };
            new DownloaderProvider().Push(file, data);
            WaitUntil(() => !data.IsProcessing);

            Assert.Equal(ProcessingStatus.Completed, data.Status);
            // The name carries the title without its colon, followed by the chosen height in
            // brackets.
            Assert.Equal("Guitar basics first chords_(1080).mp4", file.TargetFileName);
            Assert.Equal(TimeSpan.FromSeconds(245), file.FileDuration);
            Assert.NotEmpty(file.ScreenShot.ImagesBytes);
            // Each downloaded result is a separate file. Probing them shows one video stream at
            // 1080 and one audio stream, in that order.
            Assert.Equal(new[] { "video 1080", "audio" }, data.DownloadedResults.Select(r => Probe(r.Result)));

            // As after a restart, the merge takes its inputs from the stored download.
            var stored = new DownloadData { DownloadedResultsJson = data.DownloadedResultsJson };
            // Only DownloadedResultsJson was copied, so the source paths are rebuilt from the
            // stored JSON and not from the live results.
            merge.SourceFiles = stored.DownloadedResults.Select(r => r.Result).ToArray();
            new MergerProvider().Push(file, merge);
            WaitUntil(() => !merge.IsProcessing);

            Assert.Equal(ProcessingStatus.Completed, merge.Status);
            Assert.Equal("video 1080;audio", Probe(file.GetTargetFile()));
            // The video source is gone after the merge, so merging removes its inputs.
            Assert.False(File.Exists(merge.SourceFiles[0]));
        }

        [Fact]
        public void EachSiteGivesTheStreamNearestTheWantedQuality()
        {
            ProcessingFile file;
            // Asked for 1080, this site's item gets 720, as both the name and the probed stream
            // show.
            Download("http://www.dailymotion.com/video/x2kq7fd_street-food-tour", VideoQuality.p1080, out file);
            Assert.Equal("Street food tour of Lyon_(720).mp4", file.TargetFileName);
            Assert.Equal("video 720;audio", Probe(file.GetTargetFile()));

            // Asked for 480, this one gets 360, again shown in the name and in the probe.
            Download("https://vimeo.com/76979871", VideoQuality.p480, out file);
            Assert.Equal("Time-lapse of a winter night_(360).mp4", file.TargetFileName);
            Assert.Equal(TimeSpan.FromSeconds(125), file.FileDuration);
            Assert.Equal("video 360;audio", Probe(file.GetTargetFile()));

            // This site offers no quality choice: the name has no height, the stream is 480
            // whatever was asked for, and the download sets VideoQuality to null.
            DownloadData data = Download("https://www.facebook.com/video.php?v=10153231379946729", VideoQuality.p1080, out file);
            Assert.Equal("Our cat meets the snow.mp4", file.TargetFileName);
            Assert.Equal(TimeSpan.FromSeconds(12.5), file.FileDuration);
            Assert.Equal("video 480;audio", Probe(file.GetTargetFile()));
            Assert.Null(data.VideoQuality);

            // Run again, the item goes on without the quality that its site left unset.
            data.Reset();
            // This push sees the quality the previous run cleared, and it must still complete.
            new DownloaderProvider().Push(file, data);
            WaitUntil(() => !data.IsProcessing);
            Assert.Equal(ProcessingStatus.Completed, data.Status);
        }

        [Fact]
        public void SearchWithFilterSortAndPageGivesThatPageOfMatchingVideos()
        {
            // The invariant culture keeps text the provider formats by culture, such as the upload
            // date, in the form the assertions expect.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            var provider = new YoutubeProvider();
            var youtube = new Youtube();
            youtube.ActiveWatchHint.Text = "guitar";
            youtube.ActiveFeature.SelectedItemID = "hd";
            youtube.ActiveSortBy.SelectedItemID = "video_view_count";
            youtube.ActivePage.SelectedItemID = "1";
            // Load fills Watches and Pages from the text, feature, sort and page chosen above; the
            // IDs must come back in this order.
            provider.Load(youtube, CancellationToken.None);

            Assert.Equal(new[] { "gTrLsn05eEe", "gTrLsn01aAa", "gTrLsn02bBb", "gTrLsn04dDd" }, youtube.Watches.Items.Select(w => w.ID));
            // Two pages of matches; the second page holds a single watch.
            Assert.Equal(new[] { "1", "2" }, youtube.Pages.Items.Select(p => p.ID));

            youtube.ActivePage.SelectedItemID = "2";
            provider.Load(youtube, CancellationToken.None);
            YoutubeWatch watch = youtube.Watches.Items.Single();
            Assert.Equal("gTrLsn06fFf", watch.ID);
            Assert.Equal("Electric guitar tone in 3D", watch.Description);
            Assert.Equal(TimeSpan.FromMinutes(7), watch.Duration);
            Assert.Equal(1200, watch.ViewsCount);
            Assert.Equal("3 days ago", watch.UploadDate);
            Assert.Equal("user/GuitarLessonsDaily", watch.Channel.ID);

            var loaded = new List<VideoScreenShot>();
            provider.ThumbnailsGUIUpdater = (screenShots, token) => { lock (loaded) loaded.AddRange(screenShots); };
            // Thumbnails load in the background and reach the updater callback, so the callback
            // locks the list and the test polls until one screenshot arrives. The token gives up
            // after 30 seconds.
            provider.LoadThumbnails(youtube.Watches.Items, new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token);
            WaitUntil(() => { lock (loaded) return loaded.Count == 1; });
            Assert.NotEmpty(loaded[0].ImagesBytes);

            // A text containing an ampersand, with feature and page cleared, must still give
            // exactly one matching watch.
            youtube.ActiveWatchHint.Text = "guitar & cake";
            youtube.ActiveFeature.SelectedItemID = null;
            youtube.ActivePage.SelectedItemID = null;
            provider.Load(youtube, CancellationToken.None);
            Assert.Equal("ktChn003iIi", youtube.Watches.Items.Single().ID);
        }

        [Fact]
        public void HintsSuggestSearchTextAndChannelsWhoseVideosLoad()
        {
            var provider = new YoutubeProvider();
            var youtube = new Youtube();
            youtube.ActiveWatchHint.Text = "rocket";
            // Hints for the watch text come back as search suggestions.
            provider.LoadWatchesHintList(youtube, CancellationToken.None);
            Assert.Equal(new[] { "how rockets reach orbit" }, youtube.WatchesHintList.Items.Select(h => h.Description));

            youtube.ActiveChannel.Text = "science";
            // Channel hints are looked up from the channel text, and exactly one channel is
            // expected.
            provider.LoadChannelsHintList(youtube, CancellationToken.None);
            YoutubeChannel channel = youtube.ChannelsHintList.Items.Single();
            Assert.Equal("Space Science Hub", channel.Description);
            Assert.Equal(YoutubeChannelType.Channel, channel.ChannelType);

            // With the search text cleared, selecting the hinted channel by ID makes Load return
            // that channel's videos in the order shown.
            youtube.ActiveWatchHint.Text = null;
            youtube.ActiveChannel.SelectedItemID = channel.ID;
            provider.Load(youtube, CancellationToken.None);
            Assert.Equal(new[] { "spcSci02kKk", "spcSci03lLl", "spcSci01jJj" }, youtube.Watches.Items.Select(w => w.ID));
        }

        [Fact]
        public void PastedTextIsSortedIntoItsSourceTypeAndItsVideos()
        {
            var provider = new YoutubeProvider();
            var youtube = new Youtube();
            Func<string, DownloadTaskSource> detect = text => provider.DetectDownloadSourceTypeForText(youtube, text);

            // The surrounding spaces are trimmed and the short link is rewritten to the full watch
            // address.
            DownloadTaskSource video = detect(" https://youtu.be/gTrLsn01aAa ");
            Assert.Equal(DownloadTaskSourceType.URL, video.SourceType);
            Assert.Equal("https://www.youtube.com/watch?v=gTrLsn01aAa", video.SourceText);
            Assert.True(video.DoesSupportQualitySelector);
            // Quality selection depends on the site: the first link supports it, the video.php
            // link does not.
            Assert.False(detect("https://www.facebook.com/video.php?v=10153231379946729").DoesSupportQualitySelector);
            Assert.Equal(DownloadTaskSourceType.URL, detect("https://vimeo.com/76979871").SourceType);
            // Two lines make a batch even when one of them is a direct file.
            Assert.Equal(DownloadTaskSourceType.BatchURLs, detect("https://www.youtube.com/watch?v=gTrLsn01aAa\r\nhttp://example.org/a.mp4").SourceType);
            Assert.Equal(DownloadTaskSourceType.DirectFileURL, detect("http://example.org/a.mp4").SourceType);
            Assert.Equal(DownloadTaskSourceType.PlaylistID, detect("https://www.youtube.com/playlist?list=PLgUitArFoRbEgInNeRs01").SourceType);
            Assert.Equal(DownloadTaskSourceType.UserIDUploads, detect("https://www.youtube.com/user/KitchenCorner").SourceType);
            Assert.Equal(DownloadTaskSourceType.UserIDFavorites, detect("https://www.youtube.com/user/GuitarLessonsDaily/favorites").SourceType);
            Assert.Equal(DownloadTaskSourceType.YTBSearchPhrase, detect("forest sounds").SourceType);
            Assert.Null(detect(" \r\n "));

            // Expands a detected source into its video addresses, each paired with the title as
            // its file name. A playlist or search yields several entries, a single link one.
            Func<DownloadTaskSource, string[]> names = source => provider.GenerateUrisForTextAndValidateThem(youtube, source.SourceText, source.SourceType, CancellationToken.None)
                .Select(u => u.Uri.AbsoluteUri + " " + u.FileName).ToArray();
            Assert.Equal(new[] { "https://www.youtube.com/watch?v=gTrLsn01aAa Guitar basics: first chords" }, names(video));
            Assert.Equal(new[] { "https://www.youtube.com/watch?v=gTrLsn01aAa Guitar basics: first chords", "https://www.youtube.com/watch?v=gTrLsn03cCc Acoustic guitar strumming patterns",
                "https://www.youtube.com/watch?v=gTrLsn05eEe Fingerstyle guitar for beginners" }, names(detect("https://www.youtube.com/playlist?list=PLgUitArFoRbEgInNeRs01")));
            Assert.Equal(new[] { "https://www.youtube.com/watch?v=ntrTls01mMm Forest sounds for sleep" }, names(detect("forest sounds")));
            // For the user's uploads only the count is checked, three videos.
            Assert.Equal(3, names(detect("https://www.youtube.com/user/KitchenCorner")).Length);
        }
    }
}
