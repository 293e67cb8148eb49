using System.Linq;
using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	public class DownloadControlRemoveAllCommand : DownloadControlCommand<DownloadViewModel>
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			// Every listed download is stopped and deleted from the store, so none comes back on
			// the next load, and its row leaves the list. Unlike removing completed items, this
			// broadcasts no refresh.
			RemoveRows(GetRows(ViewModel.Items));
		}
	}
}
