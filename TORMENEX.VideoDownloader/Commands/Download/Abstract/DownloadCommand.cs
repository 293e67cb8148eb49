using System;
using Ninject;
using TORMENEX.Common.Tremble;
using TORMENEX.GUI;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.BLL.Modules;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.Presenters;
using TORMENEX.VideoDownloader.ViewModels;

namespace TORMENEX.VideoDownloader.Commands.Download.Abstract
{
    /// <summary>
    /// Base of the downloads screen's commands: they work on the screen's one view model and on
    /// the business layer's downloads, both taken from the program's kernel.
    /// </summary>
    public abstract class DownloadCommand : BaseCommand
    {
        /// <summary>
        /// The background work of a command that has some, which Cancel stops.
        /// </summary>
        public TrembleTask CurrentTask { get; set; }

        public bool CanCancel
        {
            get { return CurrentTask != null; }
        }

        public DownloadViewModel ViewModel
        {
            get { return DownloadViewModel; }
        }

        protected DownloadViewModel DownloadViewModel
        {
            get { return Connector.Kernel.Get<DownloadViewModel>(); }
        }

        protected ProcessingFileModule DownloadsModule
        {
            get { return Connector.Kernel.Get<BusinessLogic>().DownloadsModule; }
        }

        protected DownloadPresenter Presenter
        {
            get { return Connector.Kernel.Get<DownloadPresenter>(); }
        }

        /// <summary>
        /// Tells the list that its rows changed, so the count it shows is taken again.
        /// </summary>
        public void BroadcastForViewRefresh()
        {
            ViewModel.Items.NotifyAboutChangesOfFilteredItemsCountInCollection();
        }

        /// <summary>
        /// Runs on the thread of the shown screen, later; like GUIUtils without an application,
        /// it does nothing while no screen has been built.
        /// </summary>
        protected void DispatchAsync(Action action)
        {
            if (Presenter.View != null)
                GUIUtils.BeginInvokeInMainThread(action);
        }

        /// <summary>
        /// Opens the add-download dialog for the source type; the downloads it makes join the list.
        /// </summary>
        protected void CreateDownloadTask(DownloadTaskSourceType sourceType)
        {
            Connector.Kernel.Get<DownloadTaskPresenter>().ShowDialog(sourceType);
        }
    }
}
