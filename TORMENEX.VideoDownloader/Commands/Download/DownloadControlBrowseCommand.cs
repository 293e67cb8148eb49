using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Opens the source page of each selected download, or of the row's own, in the browser.
	/// </summary>
	public class DownloadControlBrowseCommand<T> : DownloadControlCommand<T> where T : TORMENEX.GUI.Abstract.ViewModel
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			foreach (string id in GetIDs(parameter))
				DownloadsModule.Browse(id);
		}
	}
}
