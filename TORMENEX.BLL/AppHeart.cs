namespace TORMENEX.BLL
{
    using global::TORMENEX.Common;
    using System;
    using System.Threading;

    /// <summary>
    /// Simple class that you can subscribe to and then get call events every period of time.
    /// </summary>
    public static class AppHeart
    {
        #region Fields...
        /// <summary>
        /// Wait period between Heartbeat event executions.
        /// </summary>
        private const int heartbeatTimerPeriodInMs = 500;
        /// <summary>
        /// Timer instance used in this class internal logic.
        /// </summary>
        private static Timer heartbeatTimer;
        /// <summary>
        /// Cancelation token that is passed to Heartbeat subscribers.
        /// </summary>
        private static CancellationToken heartbeatCancellationToken;
        /// <summary>
        /// Heartbeat event. Subscribers receive a cancelation token.
        /// </summary>
        public static event Action<CancellationToken> Heartbeat;
        #endregion
        /// <summary>
        /// The static constructor starts the first beat 500 ms after first use; the timer is
        /// one-shot and each callback schedules the next.
        /// </summary>
        static AppHeart()
        {
            heartbeatCancellationToken = new CancellationToken();
            // Period Infinite makes the timer fire once, so callbacks never overlap.
            heartbeatTimer = new Timer(heartbeatTimer_Elapsed, null, heartbeatTimerPeriodInMs, Timeout.Infinite);
        }
        /// <summary>
        /// Timer elapsed event handler.
        /// </summary>
        /// <param name="state"></param>
        private static void heartbeatTimer_Elapsed(object state)
        {
            // Start time is taken before subscribers run so their run time can be subtracted from
            // the next wait.
            DateTime timerStartedAt = DateTime.Now.ToUniversalTime();
            try
            {
                if (Heartbeat != null)
                {
                    Heartbeat(heartbeatCancellationToken);
                }
            }
            catch (Exception ex)
            {
                // A failing subscriber is logged and the rescheduling below still runs, so the
                // pulse keeps going.
                Log.Error(ex);
            }
            TimeSpan elapsed = DateTime.Now.ToUniversalTime() - timerStartedAt;
            // If subscribers took 120 ms, the next beat is due in 380 ms; a run of 500 ms or more
            // waits a full period instead.
            if (elapsed.TotalMilliseconds < heartbeatTimerPeriodInMs)
            {
                heartbeatTimer.Change(heartbeatTimerPeriodInMs - (int)elapsed.TotalMilliseconds,
                    Timeout.Infinite);
            }
            else
            {
                heartbeatTimer.Change(heartbeatTimerPeriodInMs, Timeout.Infinite);
            }
        }
    }
}
