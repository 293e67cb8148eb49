/*
 * Builds the application's business layer on the media base. One Ninject kernel, made from
 * DefaultNinjectModule unless another module is given, supplies the settings, YouTube and
 * processing modules. The constructor then ties provider parallelism and the web proxy to the
 * settings, and each heartbeat asks the processing module for a progress update.
 */
using Ninject;
using Ninject.Modules;
using TORMENEX.Model;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.BLL.Modules;
using System.Threading;

namespace TORMENEX.VideoDownloader.BLL
{
    public class BusinessLogic : TORMENEX.BLL.Media.MediaBusinessLogic
    {
        #region Private Fields

        private IKernel kernel;

        #endregion
        #region Public Properties

        public SettingsModule SettingsModule { get; private set; }

        public YoutubeModule YoutubeModule { get; private set; }

        public ProcessingFileModule DownloadsModule { get; private set; }

        /// <summary>
        /// The one kernel of the program; the GUI binds its presenters and view models into it.
        /// </summary>
        public IKernel Kernel
        {
            get { return kernel; }
        }

        #endregion

        #region Construction

        public BusinessLogic()
            : base(null)
        {
            ThreadsManager.Configure();
            // kernel is set only by GetKernel, so it must already be built when the base
            // constructor returns, or these Get calls cannot work.
            SettingsModule = kernel.Get<SettingsModule>();
            YoutubeModule = kernel.Get<YoutubeModule>();
            DownloadsModule = kernel.Get<ProcessingFileModule>();

            // The providers and the web clients read the current settings on every use.
            ProcessingProvider.DegreeOfParallelismResolver = () => SettingsModule.Settings.MaximumNumberOfSimultaneousDownloads;
            // The resolver gives null, meaning no proxy, whenever manual configuration is off.
            InternetProxy.InternetProxyResolver = () => SettingsModule.Settings.ManualProxyConfiguration
                ? new InternetProxy(SettingsModule.Settings.ProxyServer, SettingsModule.Settings.ProxyPort, SettingsModule.Settings.ProxyUser, SettingsModule.Settings.ProxyPassword)
                : null;
        }

        #endregion
        #region Protected Methods

        protected override void AppHeart_Heartbeat(CancellationToken cancellationToken)
        {
            // Passing false means listeners are called only when some item changed.
            DownloadsModule.PrepareProgressData(false);
        }

        protected override IKernel GetKernel(NinjectModule module)
        {
            // Later calls return the first kernel and ignore their module argument.
            if (kernel == null)
            {
                kernel = new StandardKernel(module == null ? new DefaultNinjectModule() : module);
            }
            return kernel;
        }
        #endregion
    }
}
