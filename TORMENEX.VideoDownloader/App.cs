using Ninject;
using System;
using System.Windows;
using TORMENEX.GUI;
using TORMENEX.GUI.Views;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Commands.MainWindow;
using TORMENEX.VideoDownloader.Presenters;
using TORMENEX.VideoDownloader.RemoteControl;
using TORMENEX.VideoDownloader.ViewModels;

namespace TORMENEX.VideoDownloader
{
    /// <summary>
    /// The program. A link on the command line goes to the running copy when there is one, and
    /// this copy ends; otherwise this copy hosts the remote control and shows the main window.
    /// </summary>
    public class App : Application
    {
        public static App Instance { get; private set; }

        /// <summary>
        /// The arguments are those the launcher passes: /url and the link.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            if (RemoteController.ProcessingCmdArguments(args))
                return;

            Instance = new App();
            Instance.Run();
        }

        /// <summary>
        /// The remote control is hosted here, on the screen's thread, where its calls then run.
        /// The business logic configures the threads and the proxy its web clients use; its one
        /// kernel holds the presenters and view models.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // An error on the screen's thread, such as a folder that is gone or a setting that is no
            // number, is shown to the user, and the program goes on.
            DispatcherUnhandledException += (sender, args) =>
            {
                MessageBoxView.ShowError(args.Exception);
                args.Handled = true;
            };
            RemoteController.RunWCFService();
            Localizator.LocalizationAssembliesFolder = AppDomain.CurrentDomain.BaseDirectory;
            Localizator.AppNamespace = typeof(App).Namespace;
            Localizator.AppResources = Resources;
            Localizator.ApplyLanguageAndCulture(Localizator.Language.English);

            var businessLogic = new BusinessLogic();
            IKernel kernel = Connector.Connect(businessLogic);
            businessLogic.SettingsModule.Load();
            businessLogic.SettingsModule.LoadMediaFormatsAndSettings();

            var mainWindowViewModel = kernel.Get<MainWindowViewModel>();
            mainWindowViewModel.AboutWindowCommand = new AboutWindowCommand();
            mainWindowViewModel.ShowHideWindowCommand = new ShowHideWindowCommand();
            mainWindowViewModel.ExitWindowCommand = new ExitWindowCommand();
            var aboutViewModel = kernel.Get<AboutViewModel>();
            aboutViewModel.ProductName = typeof(App).Namespace;
            aboutViewModel.Version = typeof(App).Assembly.GetName().Version.ToString();
            aboutViewModel.LoadLicenseCommand = new LoadLicenseCommand();
            aboutViewModel.PurchaseLicenseCommand = new PurchaseLicenseCommand();

            var settingsPresenter = kernel.Get<SettingsPresenter>();
            settingsPresenter.Init();
            var downloadPresenter = kernel.Get<DownloadPresenter>();
            downloadPresenter.Init();
            var youtubePresenter = kernel.Get<YoutubePresenter>();
            youtubePresenter.Init();

            MainWindow = new YouTubeDownloaderWindow(mainWindowViewModel, youtubePresenter.CreateView(), downloadPresenter.CreateView(), settingsPresenter.CreateView());
            kernel.Get<DownloadViewModel>().LoadStoredDownloadsCommand.Execute(null);
            MainWindow.Show();
            if (RemoteController.PassedUrl != null)
                YouTubeDownloaderWindow.Instance.SearchPage.IEBrowserURL = RemoteController.PassedUrl;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            RemoteController.StopWCFService();
            var downloadPresenter = Connector.Kernel.Get<DownloadPresenter>();
            downloadPresenter.StopAll();
            downloadPresenter.SaveUserSettings();
            base.OnExit(e);
        }
    }
}
