using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Common.Diagnostics;
using TORMENEX.Common.Tremble;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.Download;
using TORMENEX.VideoDownloader.ViewModels.Abstract;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Has no action yet. Executing it does nothing.
	/// </summary>
	public class DownloadControlStopAllCommand : DownloadControlCommand<DownloadViewModel>
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{

		}
	}
}
