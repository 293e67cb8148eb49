using System;
using System.IO;
using System.Linq;
using System.Threading;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadParts;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.Model.Exceptions;
using Xunit;

namespace TORMENEX.Tests
{
    /// <summary>
    /// The program's business logic as the program builds it, over the stand-in sites, Debian's
    /// ffmpeg and the real SQLite file and settings.
    /// </summary>
    [Collection("ProcessingProvider")]
    public class BusinessLogicTests : IDisposable
    {
        /// <summary>
        /// xUnit passes this in as the fixture of the ProcessingProvider collection. Its
        /// Site.BaseUrl is the root used for direct links to /media files.
        /// </summary>
        private readonly SitesFixture sites;
        /// <summary>
        /// xUnit builds one instance per test, so each test gets a new folder named by a GUID.
        /// Dispose deletes it with everything in it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "tormenex-bll-" + Guid.NewGuid().ToString("N"));
        private readonly BusinessLogic logic = new BusinessLogic();

        public BusinessLogicTests(SitesFixture sites)
        {
            this.sites = sites;
            Directory.CreateDirectory(folder);
            // The download screen listens to the progress; without a listener the heartbeat does nothing.
            logic.DownloadsModule.ProgressDataCallback += progress => { };
        }

        public void Dispose()
        {
            // Stopping every job first keeps running downloads from writing into the folder while
            // it is being deleted.
            logic.DownloadsModule.StopAll();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A job as the add-download screen makes it: download, then merge when the site gives video
        /// and sound apart, and encode when a preset is asked for.
        /// </summary>
        ProcessingFile AddJob(string url, VideoQuality? quality, string presetID, string targetFolder, bool merge = false)
        {
            // The cast gives a list of the common base type, so MergeData and the encode data can
            // be added after the DownloadData.
            var stages = new[] { new DownloadData { Url = url, VideoQuality = quality } }.Cast<TORMENEX.Model.DomainModels.Abstract.VideoFileProcessingData>().ToList();
            if (presetID != null)
            {
                // MediaFormatsAndPresets must be loaded before EncodeDataFor reads it. Without a
                // preset the job is download only, and merge is ignored.
                logic.SettingsModule.LoadMediaFormatsAndSettings();
                if (merge)
                    stages.Add(new MergeData());
                stages.Add(MediaTests.EncodeDataFor(logic.SettingsModule.MediaFormatsAndPresets, presetID));
            }
            // The job is saved through SaveOrUpdate before it is returned, so the ID that tests
            // pass to Start and Stored is already in storage.
            var file = new ProcessingFile(stages.ToArray()) { TargetFileFolder = targetFolder, ShouldStartImmediately = true };
            logic.DownloadsModule.SaveOrUpdate(file);
            return file;
        }

        /// <summary>
        /// The job as the heartbeat last stored it; the running copy is the module's own.
        /// </summary>
        ProcessingFile Stored(ProcessingFile file)
        {
            // This gives null once the job is removed, which the stop-and-remove test relies on.
            return logic.DownloadsModule.FindByIDInDataStorage(file.ID);
        }

        [Fact]
        public void LinkGoesThroughDownloadMergeAndEncodeByTheHeartbeatAndIsFoundAgainByItsTitle()
        {
            var file = AddJob("https://www.youtube.com/watch?v=gTrLsn03cCc", VideoQuality.p1080, "mp4_360p", folder, true);
            Assert.True(logic.DownloadsModule.Start(file.ID));

            // Waiting for both conditions makes sure the heartbeat has finished with the job, not
            // just marked it complete.
            WebTests.WaitUntil(() => logic.DownloadsModule.IsProcessingFileCompleted(file.ID) && logic.DownloadsModule.ProcessingItemsCount == 0);

            // A second BusinessLogic sees only what the first one stored. So this checks the
            // completed job was saved and that Load's search text finds it.
            var stored = new BusinessLogic().DownloadsModule.Load("STRUMMING").Single(pf => pf.ID == file.ID);
            Assert.True(stored.IsCompleted());
            Assert.Equal("video 360;audio", WebTests.Probe(stored.GetTargetFile()));
            // Only the final file may remain in the folder, so the downloaded and merged parts
            // must have been removed.
            Assert.Equal(new[] { stored.TargetFileName }, Directory.GetFiles(folder).Select(Path.GetFileName));
        }

        [Fact]
        public void FullStreamIsEncodedWithoutAMergeStage()
        {
            // Quality 360 is served as a full stream with video and sound together, so no merge
            // stage is added. The mp3_192 preset leaves sound only. The file is named from the
            // title, then "_(360)", then the preset's extension.
            var file = AddJob("https://www.youtube.com/watch?v=ktChn002hHh", VideoQuality.p360, "mp3_192", folder);
            logic.DownloadsModule.Start(file.ID);
            WebTests.WaitUntil(() => logic.DownloadsModule.IsProcessingFileCompleted(file.ID) && logic.DownloadsModule.ProcessingItemsCount == 0);
            Assert.Equal("audio", WebTests.Probe(Path.Combine(folder, "Quick pasta in ten minutes_(360).mp3")));
        }

        [Fact]
        public void RunningJobStopsAndIsRemoved()
        {
            var file = AddJob(sites.Site.BaseUrl + "media/clip.mp4", null, null, folder);
            logic.DownloadsModule.Start(file.ID);
            // Progress is read from storage, so this also waits until the heartbeat has written
            // the job at least once.
            WebTests.WaitUntil(() => Stored(file).GetActiveProcessingData().ProcessedSize > 0);

            logic.DownloadsModule.Stop(file.ID);
            WebTests.WaitUntil(() => logic.DownloadsModule.ProcessingItemsCount == 0);
            Assert.Equal(ProcessingStatus.Stopped, Stored(file).GetActiveProcessingData().Status);
            // A job the user stopped is listed again but not started again.
            var reloaded = new BusinessLogic();
            // The folder name comes from a GUID, so searching for it matches only this test's job.
            Assert.Equal(file.ID, reloaded.DownloadsModule.Load(Path.GetFileName(folder)).Single().ID);
            Assert.Equal(0, reloaded.DownloadsModule.ProcessingItemsCount);

            // Remove takes effect at once: the count is checked right away, with no wait.
            Assert.True(logic.DownloadsModule.Start(file.ID));
            WebTests.WaitUntil(() => logic.DownloadsModule.ProcessingItemsCount == 1);
            logic.DownloadsModule.Remove(file.ID);
            Assert.Equal(0, logic.DownloadsModule.ProcessingItemsCount);
            Assert.Null(logic.DownloadsModule.FindByIDInDataStorage(file.ID));

            // Jobs waiting for a free slot leave the queue when they are stopped or removed.
            TORMENEX.Model.DomainModels.Abstract.ProcessingProvider.DegreeOfParallelismResolver = () => 1;
            string removedFolder = Directory.CreateDirectory(Path.Combine(folder, "removed")).FullName;
            // The third job gets a folder of its own, so it can be shown that removing it left no
            // file behind.
            var jobs = new[] { folder, folder, removedFolder }.Select(f => AddJob(sites.Site.BaseUrl + "media/clip.mp4", null, null, f)).ToArray();
            Assert.True(logic.DownloadsModule.Start(jobs.Select(job => job.ID).ToArray()));
            // The waiting jobs are stopped and removed first, and then the running job, so each
            // leaves the queue in its own way.
            logic.DownloadsModule.Stop(jobs[1].ID);
            logic.DownloadsModule.Remove(jobs[2].ID);
            logic.DownloadsModule.Stop(jobs[0].ID);
            WebTests.WaitUntil(() => logic.DownloadsModule.ProcessingItemsCount == 0);
            // A job stopped while still queued never started, so it has no status at all rather
            // than Stopped.
            Assert.Null(Stored(jobs[1]).GetActiveProcessingData().Status);
            Assert.Empty(Directory.GetFiles(removedFolder));
        }

        [Fact]
        public void JobWithoutAFolderGoesToTheDefaultOneAndAnExistingFileMayBeKept()
        {
            var settings = logic.SettingsModule;
            settings.Load();
            // The default folder is a saved setting of the program, so the old value is kept and
            // restored in finally.
            var saved = settings.Settings.DefaultFolderToSaveDownloads;
            settings.Settings.DefaultFolderToSaveDownloads = folder;
            settings.Save();
            try
            {
                // A file already sits at the target path, so the existence check below is reached.
                File.WriteAllText(Path.Combine(folder, "thumb.jpg"), "mine");
                string checkedFile = null;
                // The callback records the path it was asked about. It answers false when the file
                // exists, which keeps the existing file and faults the job.
                logic.DownloadsModule.CheckingFileExisting = pf => !File.Exists(checkedFile = pf.GetTargetFile());
                // A null target folder makes the job use the default folder, which the check on
                // checkedFile confirms.
                var file = AddJob(sites.Site.BaseUrl + "media/thumb.jpg", null, null, null);
                logic.DownloadsModule.Start(file.ID);

                WebTests.WaitUntil(() => logic.DownloadsModule.ProcessingItemsCount == 0);
                Assert.Equal(Path.Combine(folder, "thumb.jpg"), checkedFile);
                Assert.Equal(ProcessingStatus.Faulted, Stored(file).GetActiveProcessingData().Status);
                Assert.Equal("mine", File.ReadAllText(checkedFile));
            }
            finally
            {
                settings.Settings.DefaultFolderToSaveDownloads = saved;
                settings.Save();
            }
        }

        [Fact]
        public void UnreachableLinkFails()
        {
            var file = AddJob("https://www.youtube.com/watch?v=noSuchVid01", VideoQuality.p360, null, folder);
            logic.DownloadsModule.Start(file.ID);
            WebTests.WaitUntil(() => logic.DownloadsModule.ProcessingItemsCount == 0);
            // The job must end Faulted and must not count as completed.
            Assert.Equal(ProcessingStatus.Faulted, Stored(file).GetActiveProcessingData().Status);
            Assert.False(logic.DownloadsModule.IsProcessingFileCompleted(file.ID));
        }

        [Fact]
        public void SavedSettingsAndPresetsComeBack()
        {
            var settings = logic.SettingsModule;
            settings.Load();
            var saved = settings.Settings.MaximumNumberOfSimultaneousDownloads;
            try
            {
                // Adding one gives a value that differs from the stored one whatever it was, so
                // the reload cannot pass by chance.
                settings.Settings.MaximumNumberOfSimultaneousDownloads = saved + 1;
                settings.Save();
                var again = new BusinessLogic().SettingsModule;
                again.Load();
                Assert.Equal(saved + 1, again.Settings.MaximumNumberOfSimultaneousDownloads);
                // Loading the settings is expected to also set the provider's parallelism to the
                // saved maximum.
                Assert.Equal(saved + 1, TORMENEX.Model.DomainModels.Abstract.ProcessingProvider.DegreeOfParallelismResolver());
            }
            finally
            {
                settings.Settings.MaximumNumberOfSimultaneousDownloads = saved;
                settings.Save();
            }

            settings.LoadMediaFormatsAndSettings();
            var preset = settings.MediaFormatsAndPresets.FindPresetByID("mp4_360p");
            var index = preset.Index;
            // The index is moved by an arbitrary 7. Reloading must give the saved value, while the
            // defaults must still give the old one.
            preset.Index = index + 7;
            settings.SaveMediaFormatsAndPresets();
            try
            {
                settings.LoadMediaFormatsAndSettings();
                Assert.Equal(index + 7, settings.MediaFormatsAndPresets.FindPresetByID("mp4_360p").Index);
                Assert.Equal(index, settings.LoadDefaultMediaFormatsAndSettings().FindPresetByID("mp4_360p").Index);
            }
            finally
            {
                // The preset is looked up again because the reload replaced the objects read
                // earlier.
                settings.MediaFormatsAndPresets.FindPresetByID("mp4_360p").Index = index;
                settings.SaveMediaFormatsAndPresets();
            }
        }

        [Fact]
        public void PastedTextBecomesCheckedLinksAndTextThatIsNoneIsRefused()
        {
            var youtube = logic.YoutubeModule;
            // The first country entry has an empty ID, and there must be more than one sort order.
            Assert.Equal(string.Empty, youtube.Youtube.Countries.Items.First().ID);
            Assert.True(youtube.Youtube.SortBys.Items.Count > 1);

            string text;
            // The pasted text has spaces around a youtu.be short link, and the cleaned text comes
            // back through text.
            var source = youtube.DetectDownloadTaskSourceForText(" https://youtu.be/gTrLsn01aAa ", out text);
            Assert.Equal(DownloadTaskSourceType.URL, source.SourceType);
            // The link must check out as one link whose file name is the video's title.
            Assert.Equal("Guitar basics: first chords", youtube.GenerateUrisForTextAndValidateThem(text, source.SourceType, CancellationToken.None).Single().FileName);

            // Empty text of unknown type is refused as an incorrect source. A link the site cannot
            // answer is refused as not accessible.
            Assert.Throws<SourceValueIsNotCorrectException>(() => youtube.GenerateUrisForTextAndValidateThem("", DownloadTaskSourceType.Unknown, CancellationToken.None));
            Assert.Throws<UriIsNotAccessibleException>(() => youtube.GenerateUrisForTextAndValidateThem("https://www.youtube.com/watch?v=noSuchVid01", DownloadTaskSourceType.URL, CancellationToken.None));
        }
    }
}
