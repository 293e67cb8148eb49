/*
 * Raises the static Heartbeat event about every 500 ms on a thread-pool timer, which starts when
 * the class is first touched. The timer is one-shot and is re-armed at the end of each tick, so
 * ticks never overlap. A handler exception is logged and does not stop the beat.
 */
using System;
using System.Threading;
using TORMENEX.Common;

namespace TORMENEX.VideoDownloader.BLL
{
    public static class AppHeart
    {
        #region Private Fields

        private const int heartbeatTimerPeriodInMs = 500;

        private static Timer heartbeatTimer;
        private static CancellationToken heartbeatCancellationToken;

        #endregion

        #region Public Events

        public static event Action<CancellationToken> Heartbeat;

        #endregion

        #region Construction

        static AppHeart()
        {
            heartbeatCancellationToken = new CancellationToken();
            heartbeatTimer = new Timer(heartbeatTimer_Elapsed, null, heartbeatTimerPeriodInMs, Timeout.Infinite);
        }

        #endregion
        #region Private Methods

        private static void heartbeatTimer_Elapsed(object state)
        {
            var startTime = DateTime.Now.ToUniversalTime();
            try
            {
                if (AppHeart.Heartbeat != null)
                    AppHeart.Heartbeat(heartbeatCancellationToken);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            var elapsed = DateTime.Now.ToUniversalTime() - startTime;
            // The timer waits out the rest of the period: a tick that takes 120 ms re-arms in 380
            // ms, while one that takes 600 ms waits a full 500 ms.
            if (elapsed.TotalMilliseconds < heartbeatTimerPeriodInMs)
                heartbeatTimer.Change(heartbeatTimerPeriodInMs - (int)elapsed.TotalMilliseconds, Timeout.Infinite);
            else
                heartbeatTimer.Change(heartbeatTimerPeriodInMs, Timeout.Infinite);
        }       
        #endregion
    }
}
