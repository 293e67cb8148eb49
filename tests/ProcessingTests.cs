/*
 * Tests how ProcessingProvider queues jobs and how ProcessingFile moves through stages and
 * statuses. WaitingProvider's Execute blocks until the job's token is cancelled, so pushed jobs
 * keep running until Remove cancels them. That lets the tests see exactly which jobs run and which
 * wait in the queue. Complete drives a stage through a full run: IsProcessing on, equal sizes,
 * then IsProcessing off.
 */
using System;
using System.Linq;
using System.Threading;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using Xunit;

namespace TORMENEX.Tests
{
    [Collection("ProcessingProvider")]
    public class ProcessingTests
    {
        class StageData : VideoFileProcessingData
        {
            public StageData(ProcessingFileStage stage) { Stage = stage; }
        }

        /// <summary>
        /// Runs each job until it is cancelled.
        /// </summary>
        class WaitingProvider : ProcessingProvider<StageData>
        {
            protected override void Execute(ProcessingFile processingFile, StageData processingData)
            {
                // Only cancellation of the token, as Remove requests it, releases this thread.
                processingData.CancellationTokenSource.Token.WaitHandle.WaitOne();
            }
        }

        static void Complete(StageData data)
        {
            data.IsProcessing = true;
            // Equal Size and ProcessedSize when processing ends give Completed, as the stage test
            // below shows.
            data.Size = data.ProcessedSize = 10;
            data.IsProcessing = false;
        }

        [Fact]
        public void ProviderRunsUpToTheDegreeOfParallelismAndQueuesTheRest()
        {
            // With a degree of two, the third of three pushed jobs waits in the queue and has no
            // status yet.
            ProcessingProvider.DegreeOfParallelismResolver = () => 2;
            var provider = new WaitingProvider();
            var datas = Enumerable.Range(0, 3).Select(i => new StageData(ProcessingFileStage.Download)).ToArray();
            foreach (var data in datas)
                provider.Push(new ProcessingFile(data), data);

            Assert.Equal(2, provider.ProcessingDatas.Length);
            Assert.DoesNotContain(datas[2], provider.ProcessingDatas);
            Assert.Equal(ProcessingStatus.Started, datas[0].Status);
            Assert.Null(datas[2].Status);

            // Removing a running job cancels its token and starts the queued job in its place.
            Assert.True(provider.Remove(datas[0].ID));
            Assert.True(datas[0].CancellationTokenSource.IsCancellationRequested);
            Assert.Contains(datas[2], provider.ProcessingDatas);
            Assert.Equal(ProcessingStatus.Started, datas[2].Status);

            Assert.True(provider.Remove(datas[1].ID));
            Assert.True(provider.Remove(datas[2].ID));
            Assert.Empty(provider.ProcessingDatas);
        }

        [Fact]
        public void JobRemovedBeforeItsThreadBeginsIsStopped()
        {
            ProcessingProvider.DegreeOfParallelismResolver = () => 1;
            // Repeated 20 times because Remove straight after Push may come before the job's
            // thread starts. Either way the job must end Stopped.
            for (int i = 0; i < 20; i++)
            {
                var data = new StageData(ProcessingFileStage.Download);
                var provider = new WaitingProvider();
                provider.Push(new ProcessingFile(data), data);
                provider.Remove(data.ID);
                WebTests.WaitUntil(() => !data.IsProcessing);
                Assert.Equal(ProcessingStatus.Stopped, data.Status);
            }
        }

        [Fact]
        public void ProviderDropsAQueuedJobWithoutStartingIt()
        {
            ProcessingProvider.DegreeOfParallelismResolver = () => 1;
            var provider = new WaitingProvider();
            var running = new StageData(ProcessingFileStage.Download);
            var queued = new StageData(ProcessingFileStage.Download);
            provider.Push(new ProcessingFile(running), running);
            provider.Push(new ProcessingFile(queued), queued);

            // The queued job is taken off the queue, so removing the running one starts nothing
            // and the queued job never gets a status.
            Assert.True(provider.RemoveFromPendingQueue(queued.ID));
            Assert.True(provider.Remove(running.ID));
            Assert.Empty(provider.ProcessingDatas);
            Assert.Null(queued.Status);
        }

        [Fact]
        public void FileMovesThroughItsStagesAndCompletesAfterTheLast()
        {
            var download = new StageData(ProcessingFileStage.Download);
            var encode = new StageData(ProcessingFileStage.Encode);
            // Encode is passed first, yet Download is the active stage, so stage order follows the
            // stages themselves rather than the argument order.
            var file = new ProcessingFile(encode, download);

            Assert.Equal(ProcessingFileStage.Download, file.ActiveStage);
            Assert.True(file.CanStart());
            // While a stage is processing, the file cannot start but can stop.
            download.IsProcessing = true;
            Assert.False(file.CanStart());
            Assert.True(file.CanStop());

            download.Size = download.ProcessedSize = 10;
            // Ending with full size completes Download and makes Encode the active stage. The file
            // counts as completed only after its last stage.
            download.IsProcessing = false;
            Assert.Equal(ProcessingStatus.Completed, download.Status);
            Assert.Equal(ProcessingFileStage.Encode, file.ActiveStage);
            Assert.False(file.IsCompleted());

            Complete(encode);
            Assert.True(file.IsCompleted());
            Assert.False(file.CanStart());

            // A file with no stages yet, as storage makes it, can be hashed.
            new ProcessingFile().GetHashCode();
        }

        [Fact]
        public void FailedStageIsFaultedAndCanStartAgain()
        {
            var download = new StageData(ProcessingFileStage.Download);
            var file = new ProcessingFile(download);
            download.IsProcessing = true;
            // An error set during the run makes the stage Faulted when it ends. A faulted file can
            // start again, and the stage returns to Started.
            download.Error = "unreachable";
            download.IsProcessing = false;

            Assert.Equal(ProcessingStatus.Faulted, download.Status);
            Assert.True(file.CanStart());
            download.IsProcessing = true;
            Assert.Equal(ProcessingStatus.Started, download.Status);

            // Reset during the run: the run goes on and stops as usual.
            download.ProcessedSize = 5;
            // Reset during a run keeps ElapsedTime and the run continues. Ending it without a
            // completed size then gives Stopped.
            download.Reset();
            Assert.NotNull(download.ElapsedTime);
            download.IsProcessing = false;
            Assert.Equal(ProcessingStatus.Stopped, download.Status);
            // With LastElapsedTime zero, the speed is null rather than a number.
            Assert.Null(new StageData(ProcessingFileStage.Download) { ProcessedSize = 5, LastElapsedTime = TimeSpan.Zero }.GetSpeedInBytesPerSecond());
        }
    }
}
