using System;
using Ninject;
using TORMENEX.DAL.Abstract;
using TORMENEX.VideoDownloader;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Presenters;
using TORMENEX.VideoDownloader.RemoteControl;
using TORMENEX.VideoDownloader.ViewModels;
using Xunit;

namespace TORMENEX.Tests
{
    /// <summary>
    /// The program's start as App.Main and OnStartup join it.
    /// </summary>
    [Collection("ProcessingProvider")]
    public class StartTests
    {
        /// <summary>
        /// The start's kernel is the business logic's own: one business logic, one data store, and
        /// one instance of each presenter and screen view model.
        /// </summary>
        [Fact]
        public void TheKernelGivesEachPresenterAndViewModelOnceOverOneBusinessLogic()
        {
            var logic = new BusinessLogic();
            IKernel kernel = Connector.Connect(logic);

            Assert.Same(logic.Kernel, kernel);
            Assert.Same(logic, kernel.Get<BusinessLogic>());
            Assert.Same(kernel.Get<IDataStorage>(), kernel.Get<IDataStorage>());
            foreach (Type type in new[] { typeof(DownloadPresenter), typeof(DownloadTaskPresenter), typeof(SettingsPresenter),
                typeof(SettingsMediaPresetPresenter), typeof(YoutubePresenter), typeof(MainWindowViewModel), typeof(AboutViewModel),
                typeof(DownloadViewModel), typeof(SettingsViewModel), typeof(SettingsMediaPresetViewModel), typeof(YoutubeViewModel) })
                Assert.Same(kernel.Get(type), kernel.Get(type));
        }

        /// <summary>
        /// Mono's WCF has no named pipes, so here no running copy ever answers: the link stays with
        /// this copy, which opens it itself.
        /// </summary>
        [Fact]
        public void ALinkThatNoRunningCopyTakesStaysWithThisCopy()
        {
            const string link = "https://www.youtube.com/watch?v=gTrLsn03cCc";
            Assert.False(RemoteController.ProcessingCmdArguments(new[] { "/url", link }));
            Assert.Equal(link, RemoteController.PassedUrl);

            Assert.False(RemoteController.ProcessingCmdArguments(new string[0]));
            Assert.Equal(link, RemoteController.PassedUrl);
        }
    }
}
