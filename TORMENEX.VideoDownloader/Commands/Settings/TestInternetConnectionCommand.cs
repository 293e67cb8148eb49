namespace TORMENEX.VideoDownloader.Commands.Settings
{
    using TORMENEX.Common.Tremble;
    using TORMENEX.GUI.ViewModels;
    using TORMENEX.VideoDownloader.Abstract;
    using TORMENEX.VideoDownloader.BLL;
    using System;
    using TORMENEX.Common;
    using TORMENEX.GUI;
    using TORMENEX.GUI.Views;
    using TORMENEX.Model.DomainModels.Common;
    using TORMENEX.VideoDownloader.Commands.Settings.Abstract;
    using System.Windows;
    using TORMENEX.VideoDownloader.WEB.Model.Core;

    /// <summary>
    /// Connection test command: reads the video site's start page, directly or through the proxy
    /// the settings view model holds (saved or not), as the program's downloads do, and says
    /// whether that worked.
    /// </summary>
    public class TestInternetConnectionCommand : BaseSettingsCommand
    {
        public const string TestUrl = "https://www.youtube.com/";

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var error = TestInternetConnection();
            if (error == null)
                MessageBoxView.ShowInformation(Localizator.GetInstance()["TestInternetConnection"], Localizator.GetInstance()["InternetConnectionWorks"]);
            else
                MessageBoxView.ShowError(error);
        }

        /// <summary>
        /// Null when the page was read, else why not. A port that is no number means no proxy.
        /// </summary>
        internal string TestInternetConnection()
        {
            var viewModel = this.viewModel;
            int port;
            var proxy = !viewModel.ManualProxyConfiguration ? null :
                new InternetProxy(viewModel.ProxyServer, int.TryParse(viewModel.ProxyPort, out port) ? port : (int?)null, viewModel.ProxyUser, viewModel.ProxyPassword);
            try
            {
                using (var webClient = DownloaderSession.CreateWebClient(proxy, null))
                    webClient.DownloadString(TestUrl);
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return ex.Message;
            }
        }
    }
}
