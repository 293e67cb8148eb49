/*
 * Defers building tile contents. Each new adapter joins a shared pending list and starts a shared
 * delayer; when it fires, the list is copied and cleared under a lock and handed to a pool thread,
 * which attaches a fresh DownloadItemTileViewItemTemplate to the adapters in batches on the main
 * thread, pausing between batches. Dispose drops an adapter that is still pending.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using TORMENEX.Common;
using TORMENEX.Common.Tremble;
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public sealed partial class TileViewItemTemplateAdapter : UserControl, IDisposable
    {
        /// <summary>
        /// Adapters waiting for content; guarded by locker, since constructors, Dispose and the
        /// delayer callback all change it.
        /// </summary>
        static List<TileViewItemTemplateAdapter> createdAdapters;
        static TrembleDelayer delayer;
        static object locker;

        public FrameworkElement ExternalContent { get; set; }

        static TileViewItemTemplateAdapter()
        {
            createdAdapters = new List<TileViewItemTemplateAdapter>();
            locker = new object();
            delayer = new TrembleDelayer(OnExecuteDelayer, 10);
        }
        public TileViewItemTemplateAdapter()
        {
            this.InitializeComponent();
            lock (locker)
            {
                createdAdapters.Add(this);
            }
            delayer.Start();
        }

        /// <summary>
        /// Takes this adapter out of the queue, so it gets no content; the shared delayer goes on
        /// serving the other adapters.
        /// </summary>
        public void Dispose()
        {
            lock (locker)
            {
                createdAdapters.Remove(this);
            }
        }

        void AttachExternalContent()
        {
            ExternalContent = new DownloadItemTileViewItemTemplate();
            Content = ExternalContent;
        }

        static void AttachAll(List<TileViewItemTemplateAdapter> adapters)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(callBack => 
            {
                // Batch size is a quarter of the count, clamped to 10..20: 30 adapters give 7,
                // raised to 10; 60 give 15; 200 give 50, cut to 20.
                int step = adapters.Count / 4;
                if (step < 10) step = 10;
                else if (step > 20) step = 20;
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                Log.Debug(string.Format("AttachAll. adapters.Count = {0}. Start!", adapters.Count));
                for (int i = 0; i < adapters.Count; i += step)
                {
                    GUIUtils.InvokeInMainThread(() =>
                    {
                        adapters.Skip(i).Take(step).ToList().ForEach(it => it.AttachExternalContent());
                    });
                    // Pauses 50 ms on the pool thread between batches, so the main thread gets
                    // time between them.
                    Thread.Sleep(50);
                }
                stopwatch.Stop();
                Log.Debug(string.Format("AttachAll. adapters.Count = {0}. Stop. Elapsed = {1}", adapters.Count, stopwatch.Elapsed));
            }));
        }

        static void OnExecuteDelayer(object thisDelayer, CancellationToken token)
        {
            List<TileViewItemTemplateAdapter> cacheAdapters;
            lock (locker)
            {
                // Copying then clearing lets adapters created during the attach pass wait for the
                // next delayer run.
                cacheAdapters = createdAdapters.ToList();
                createdAdapters.Clear();
            }
            AttachAll(cacheAdapters);
        }
    }
}
