/*
 * Sets process-wide thread pool and HTTP connection limits, and wraps Task.Factory.StartNew for
 * short pool work and long-running work.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace TORMENEX.Model
{
   	public static class ThreadsManager
	{        
		public static void Configure()
		{
			int worker, io;
			ThreadPool.GetMaxThreads(out worker, out io);

            int threadsCount = 270;
            // The worker limit is only raised, never lowered, and the IO limit is passed back
            // unchanged.
            if (worker < threadsCount)
            {
                ThreadPool.SetMaxThreads(threadsCount, io);
            }

            // Evaluates to 69 concurrent connections per endpoint by default.
            ServicePointManager.DefaultConnectionLimit = 20 * 3 + 9; 
        }        

        public static Task StartNewTaskInPool(Action action, CancellationToken cancellationToken)
        {
            return Task.Factory.StartNew(action, cancellationToken, TaskCreationOptions.None, TaskScheduler.Default);
        }

        public static Task StartNewTaskAsThread(Action action, CancellationToken cancellationToken)
        {
            return StartNewTaskAsThread(action, cancellationToken, TaskScheduler.Default);
        }

        public static Task StartNewTaskAsThread(Action action, CancellationToken cancellationToken, TaskScheduler taskScheduler)
        {
            // LongRunning hints to the scheduler that the work should get its own thread rather
            // than a pool thread.
            return Task.Factory.StartNew(action, cancellationToken, TaskCreationOptions.LongRunning, taskScheduler);
        }

    }
}
