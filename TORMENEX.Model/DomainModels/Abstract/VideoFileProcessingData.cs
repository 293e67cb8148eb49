/*
 * Tracks one work item's progress, timing, error and cancellation, and derives its
 * ProcessingStatus from them. Setting IsProcessing calls StartProcessing or StopProcessing. These
 * run a clock in StartProcessingTimeUTC, add each finished run to LastElapsedTime, and replace or
 * cancel the CancellationTokenSource that a provider's run checks. The estimate methods combine
 * ProcessedSize, Size and ElapsedTime, and GetHashCode mixes in the elapsed ticks so its value
 * shifts while a run goes on.
 */
using System;
using TORMENEX.Common;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.Model.DomainModels.Common;
using System.Threading;

namespace TORMENEX.Model.DomainModels.Abstract
{
    public abstract class VideoFileProcessingData : BaseDomainModelCollectionItem
    {
        /// <summary>
        /// Replaced on every start, since a cancelled source cannot be reused; an old reference
        /// reflects only an earlier run.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; private set; }
        public ProcessingFileStage Stage { get; protected set; }
        public virtual long? Size { get; set; }
        /// <summary>
        /// Equal to Size together with a stop time is what makes Status report Completed.
        /// </summary>
        public virtual long? ProcessedSize { get; set; }
        /// <summary>
        /// Error wins over all; then running gives Started; after a start, Completed needs stop
        /// time and Size equal to ProcessedSize, a stop time alone is Stopped and none (a run cut
        /// off without a stop) Paused; null if never started.
        /// </summary>
        public ProcessingStatus? Status
        {
            get
            {
                ProcessingStatus? status = null;

                if (!string.IsNullOrEmpty(Error))
                    status = ProcessingStatus.Faulted;
                else
                {                
                    if (isProcessing)
                        status = ProcessingStatus.Started;
                    else if (StartTimeUTC.HasValue)
                    {
                        if (StopTimeUTC != null && Size != null && Size == ProcessedSize)
                            status = ProcessingStatus.Completed;
                        else if (StopTimeUTC != null)
                            status = ProcessingStatus.Stopped;
                        else
                            status = ProcessingStatus.Paused;
                    }
                }

                return status;
            }
        }
        /// <summary>
        /// Set by StartProcessing or Reset and cleared by StopProcessing; non-null means the
        /// current run is being timed.
        /// </summary>
        public virtual DateTime? StartProcessingTimeUTC { get; set; }
        /// <summary>
        /// Sum of the time of all finished runs.
        /// </summary>
        public virtual TimeSpan? LastElapsedTime { get; set; }
        public virtual TimeSpan? ElapsedTime
        {
            get
            {
                TimeSpan? result = LastElapsedTime;
                if (StartProcessingTimeUTC != null && StopTimeUTC == null)
                {
                    // Example: 30 s from earlier runs plus a run started 10 s ago gives 40 s; once
                    // stopped, the result is LastElapsedTime alone.
                    var currentRunTime = DateTime.Now.ToUniversalTime() - StartProcessingTimeUTC.Value;
                    result = LastElapsedTime == null ? currentRunTime : LastElapsedTime.Value + currentRunTime;
                }

                return result;
            }
        }
        /// <summary>
        /// Set on the first start only; later starts set ResumeTimeUTC instead.
        /// </summary>
        public virtual DateTime? StartTimeUTC { get; set; }
        public virtual DateTime? ResumeTimeUTC { get; set; }
        public virtual DateTime? StopTimeUTC { get; set; }
        public bool IsProcessing
        {
            get { return isProcessing; }
            set
            {
                // A completed item ignores both values, so it can neither restart nor stop again.
                if (Status == ProcessingStatus.Completed)
                    return;

                if (value)
                    StartProcessing(DateTime.Now.ToUniversalTime());
                else
                    StopProcessing(DateTime.Now.ToUniversalTime());
            }
        }
        public virtual string Error { get; set; }

        /// <summary>
        /// Changed only by StartProcessing and StopProcessing; Status reads it directly.
        /// </summary>
        private bool isProcessing;

        public virtual bool UseSpeedCalculation { get; protected set; }
        public virtual bool ShouldRemove { get; set; }

        public VideoFileProcessingData()
        {
            ID = ObjectID.GenerateNewID();
            CancellationTokenSource = new CancellationTokenSource();
            UseSpeedCalculation = true;
        }

        /// <summary>
        /// Clears timing and progress but keeps StartTimeUTC, Error and Size, so Status stays
        /// Paused rather than null. A running item goes on, timed from the reset.
        /// </summary>
        public void Reset()
        {
            // Restarting the clock now for a running item keeps StopProcessing's subtraction valid
            // after the reset.
            StartProcessingTimeUTC = isProcessing ? DateTime.Now.ToUniversalTime() : (DateTime?)null;
            StopTimeUTC = null;
            LastElapsedTime = null;
            ResumeTimeUTC = null;
            ProcessedSize = null;
        }

        internal void StartProcessing(DateTime startTimeUTC)
        {
            if (isProcessing)
                return;

            if (Status != null)
            {
                // Of the statuses reachable here, only Completed blocks a restart.
                if (Status == ProcessingStatus.Completed || Status == ProcessingStatus.Started)
                    return;
            }

            isProcessing = true;
            // Clearing Error lets a Faulted item move to Started.
            Error = string.Empty;

            // Keeps a clock that Reset has already restarted.
            if (StartProcessingTimeUTC == null)
                StartProcessingTimeUTC = startTimeUTC;

            StopTimeUTC = null;

            if (StartTimeUTC == null)
            {
                StartTimeUTC = startTimeUTC;
            }
            else
            {
                ResumeTimeUTC = startTimeUTC;
            }

            // A new source, since the previous stop cancelled the old one.
            CancellationTokenSource = new CancellationTokenSource();
        }

        internal void StopProcessing(DateTime stopTimeUTC)
        {
            if (!isProcessing)
                return;

            if (Status != null)
            {
                if (Status == ProcessingStatus.Completed || Status == ProcessingStatus.Paused)
                    return;
            }

            isProcessing = false;
            // Example: 30 s already in LastElapsedTime plus a 45 s run gives 75 s.
            var elapsedTime = stopTimeUTC - StartProcessingTimeUTC.Value;
            LastElapsedTime = LastElapsedTime == null ? elapsedTime : LastElapsedTime.Value + elapsedTime;
            StartProcessingTimeUTC = null;
            // A stop time moves Status to Stopped, or to Completed when ProcessedSize equals Size.
            StopTimeUTC = stopTimeUTC;

            // Signals any Execute still running to stop through its token.
            CancellationTokenSource.Cancel();
        }

        public int? GetPercent()
        {
            if (ProcessedSize == null || Size == null)
                return null;

            // Truncates: 250 of 1000 gives 25; ProcessedSize at or above Size gives 100, including
            // 0 of 0.
            return ProcessedSize.Value < Size.Value ? (int)(((double)ProcessedSize / (double)Size) * 100) : 100;
        }

        /// <summary>
        /// Example: 5,000,000 processed over 10 s gives 500,000 per second.
        /// </summary>
        public int? GetSpeedInBytesPerSecond()
        {
            if (ProcessedSize == null || ElapsedTime == null || ElapsedTime.Value.Ticks == 0)
                return null;

            // Average over all elapsed time, none before any time has passed.
            return (int)((double)ProcessedSize / ElapsedTime.Value.TotalSeconds);
        }

        public TimeSpan? GetEstimatedTime()
        {
            if (ProcessedSize == null || Size == null || ElapsedTime == null)
                return null;

            // Example: 25% done after 30 s projects 120 s in all; at or past Size, the projection
            // equals ElapsedTime.
            var percent = ProcessedSize.Value < Size.Value ? (double)ProcessedSize / (double)Size : 1.0;
            return TimeSpan.FromTicks((long)(ElapsedTime.Value.Ticks / percent));
        }

        /// <summary>
        /// Example: a 120 s projection less 30 s elapsed gives 90 s. Null when there is no
        /// projection, when it is negative, or when the subtraction throws, which is logged.
        /// </summary>
        public TimeSpan? GetRemainedTime()
        {
            var estimated = GetEstimatedTime();
            if (estimated == null)
                return estimated;

            TimeSpan? remained = null;
            try
            {
                if (estimated.Value.Ticks >= 0)
                {
                    remained = estimated - ElapsedTime;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            return remained;
        }

        public void MakeScreenShot()
        {
        }

        /// <summary>
        /// Throws exception if processing is stopped
        /// </summary>
        public void ThrowIfProcessingIsStopped()
        {
            // Reads the current source, so only cancellation of the latest run counts.
            CancellationTokenSource.Token.ThrowIfCancellationRequested();
        }

        public override int GetHashCode()
        {
            // Ticks are cut to int, or -1 when no time has been recorded; XOR with the base hash
            // makes the value shift as ElapsedTime grows, which is how ProgressBag spots a change.
            var elapsedTicks = (ElapsedTime != null ? (int)ElapsedTime.Value.Ticks : -1);
            return elapsedTicks ^ base.GetHashCode();
        }
    }

    public interface IJsonSerializable
    {
        string ToJson();
    }
}
