/*
 * Answers commands that arrive over the local named-pipe service. Each command is marshalled onto
 * the main window's UI thread so it can touch the windows, and a call that comes before a main
 * window exists is dropped.
 */
using System;
using System.ServiceModel;
using TORMENEX.VideoDownloader.Abstract;

namespace TORMENEX.VideoDownloader.RemoteControl
{
    /// <summary>
    /// A single instance serves every call, and calls are handled one at a time.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    class ExternalCommandService : IExternalCommandService
    {
        public void QuickAdd(string url, bool isRemoteCall)
        {
            // QuickAdd acts only for remote calls, putting the URL into the search page's browser.
            if (isRemoteCall && App.Instance != null && App.Instance.MainWindow != null)
                App.Instance.MainWindow.Dispatcher.Invoke(new Action(() => {
                    YouTubeDownloaderWindow.Instance.SearchPage.IEBrowserURL = url;
                    YouTubeDownloaderWindow.Instance.BringToFront();
                }));
        }

        public void BringToFront()
        {
            if (App.Instance != null && App.Instance.MainWindow != null)
                App.Instance.MainWindow.Dispatcher.Invoke(new Action(() => {
                    YouTubeDownloaderWindow.Instance.BringToFront();
                }));
        }
    }
}
