using System;
using System.Threading;

namespace TORMENEX.Common.Tremble
{
    /// <summary>
    /// Work in two steps: begin computes Result off the caller's thread, then end consumes it. Start
    /// waits for the delay like TrembleDelayer, so only the last of a burst of starts runs to its end.
    /// </summary>
    public class TrembleTask : IDisposable
    {
        private readonly Func<CancellationToken, object, object> begin;
        private readonly Action<TrembleTask, CancellationToken> end;
        private readonly TrembleDelayer delayer;
        private readonly object endLocker = new object();

        public object Result { get; private set; }

        public TrembleTask(Func<CancellationToken, object, object> begin, Action<TrembleTask, CancellationToken> end, int delay)
        {
            this.begin = begin;
            this.end = end;
            delayer = new TrembleDelayer(Run, delay);
        }

        public void Start()
        {
            delayer.Start(null);
        }

        /// <summary>
        /// Runs both steps at once on the calling thread.
        /// </summary>
        public void SyncStart()
        {
            delayer.ExecuteNow(null);
        }

        public void Cancel()
        {
            delayer.Cancel();
        }

        public void Dispose()
        {
            delayer.Dispose();
        }

        /// <summary>
        /// A run that a newer start cancelled while begin ran leaves Result and end to the newer one.
        /// </summary>
        private void Run(object parameter, CancellationToken token)
        {
            var result = begin(token, parameter);
            lock (endLocker)
            {
                token.ThrowIfCancellationRequested();
                Result = result;
                end(this, token);
            }
        }
    }
}
