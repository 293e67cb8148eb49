using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Common.Tremble;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Stops every running download and empties the queues of those waiting.
	/// </summary>
	public class DownloadControlStopAllCommand : DownloadControlCommand<DownloadViewModel>
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			Presenter.StopAll();
		}
	}
}
