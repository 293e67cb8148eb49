/*
 * Checks the timing rules of TrembleDelayer and TrembleTask with short delays. Events put the
 * threads in order, and sleeps leave time for any extra run to show up.
 */
using System.Collections.Generic;
using System.Threading;
using TORMENEX.Common.Tremble;
using Xunit;

namespace TORMENEX.Tests
{
    public class TrembleTests
    {
        [Fact]
        public void DelayerRunsABurstOfStartsOnceWithTheLastState()
        {
            var states = new List<object>();
            var ran = new ManualResetEventSlim();
            // With a 100 ms delay, the five Starts come faster than that, so each restarts the
            // wait and only the last state, 4, reaches the action.
            var delayer = new TrembleDelayer((state, token) => { lock (states) states.Add(state); ran.Set(); }, 100);

            for (int i = 0; i < 5; i++)
                delayer.Start(i);

            Assert.True(ran.Wait(5000));
            // Waits past the delay again, so a second run, had one been pending, would now be in
            // the list.
            Thread.Sleep(300);
            Assert.Equal(new object[] { 4 }, states);
        }

        [Fact]
        public void CancelledDelayerDoesNotRun()
        {
            int runs = 0;
            var delayer = new TrembleDelayer((state, token) => Interlocked.Increment(ref runs), 100);

            delayer.Start();
            // Cancel comes within the delay; the 400 ms sleep covers that delay several times, so
            // zero runs means the pending run was dropped.
            delayer.Cancel();

            Thread.Sleep(400);
            Assert.Equal(0, runs);
        }

        [Fact]
        public void TaskEndsOnlyTheNewestStart()
        {
            int begins = 0;
            var results = new List<object>();
            var firstBegun = new ManualResetEventSlim();
            var releaseFirst = new ManualResetEventSlim();
            var ended = new ManualResetEventSlim();
            // The first call blocks until released, so the second Start begins while the first is
            // still running. Only the newest Start's result, 2, may reach the end callback.
            var task = new TrembleTask((token, parameter) =>
            {
                int begin = Interlocked.Increment(ref begins);
                if (begin == 1)
                {
                    firstBegun.Set();
                    releaseFirst.Wait();
                }
                return begin;
            }, (t, token) => { lock (results) results.Add(t.Result); ended.Set(); }, 10);

            task.Start();
            Assert.True(firstBegun.Wait(5000));
            task.Start();
            Assert.True(ended.Wait(5000));
            // The first call is released only after the second has ended, so its late result, 1,
            // must be dropped for the test to pass.
            releaseFirst.Set();

            Thread.Sleep(300);
            Assert.Equal(new object[] { 2 }, results);
        }

        [Fact]
        public void SyncStartEndsBeforeItReturns()
        {
            int thread = 0;
            // The end callback records its thread, so the check shows that SyncStart ran it on the
            // calling thread before returning.
            var task = new TrembleTask((token, parameter) => "hints", (t, token) => thread = Thread.CurrentThread.ManagedThreadId, 1200);

            task.SyncStart();

            Assert.Equal("hints", task.Result);
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, thread);
        }
    }
}
