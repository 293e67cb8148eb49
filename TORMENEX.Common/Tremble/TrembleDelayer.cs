using System;
using System.Threading;
using System.Threading.Tasks;

namespace TORMENEX.Common.Tremble
{
    /// <summary>
    /// Runs onExecute on a pool thread once the delay has passed since the last Start: each Start
    /// cancels the call before it, so a burst of starts runs it once.
    /// </summary>
    public class TrembleDelayer : IDisposable
    {
        private const int DefaultDelay = 500;

        private readonly Action<object, CancellationToken> onExecute;
        private readonly int delay;
        private readonly object locker = new object();
        private CancellationTokenSource cancellation;

        public TrembleDelayer(Action<object, CancellationToken> onExecute) : this(onExecute, DefaultDelay)
        {
        }

        public TrembleDelayer(Action<object, CancellationToken> onExecute, int delay)
        {
            this.onExecute = onExecute;
            this.delay = delay;
        }

        /// <summary>
        /// The delayer itself is handed to onExecute as the state.
        /// </summary>
        public void Start()
        {
            Start(this);
        }

        public void Start(object state)
        {
            var token = Renew();
            Task.Delay(delay, token).ContinueWith(t => Execute(state, token), token,
                TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
        }

        /// <summary>
        /// Cancels the waiting call and the token of the running one.
        /// </summary>
        public void Cancel()
        {
            lock (locker)
            {
                if (cancellation != null)
                    cancellation.Cancel();
            }
        }

        public void Dispose()
        {
            Cancel();
        }

        /// <summary>
        /// Runs at once on the calling thread, cancelling the call before it.
        /// </summary>
        internal void ExecuteNow(object state)
        {
            Execute(state, Renew());
        }

        private CancellationToken Renew()
        {
            lock (locker)
            {
                if (cancellation != null)
                    cancellation.Cancel();
                cancellation = new CancellationTokenSource();
                return cancellation.Token;
            }
        }

        /// <summary>
        /// A cancelled call ends quietly; other errors are logged.
        /// </summary>
        private void Execute(object state, CancellationToken token)
        {
            try
            {
                onExecute(state, token);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
