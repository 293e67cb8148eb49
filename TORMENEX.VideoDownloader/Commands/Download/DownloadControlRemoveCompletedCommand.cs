using System.Linq;
using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.GUI;
using TORMENEX.Model;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	public class DownloadControlRemoveCompletedCommand : DownloadControlCommand<DownloadViewModel>
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			// A null collection makes this a no-op, and no refresh is broadcast.
			if (ViewModel.Items == null)
				return;

			// Only downloads whose every stage finished without errors are removed, from the store
			// as well, so they don't come back on the next load. Running and errored ones stay.
			RemoveRows(GetRows(ViewModel.Items).Where(it => DownloadsModule.IsProcessingFileCompleted(it.ID)).ToArray());

			BroadcastForViewRefresh();
		}
	}
}
