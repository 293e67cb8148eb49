using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Common.Diagnostics;
using TORMENEX.Common.Tremble;
using TORMENEX.Model.Media.FormatsAndProviders;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.VideoDownloader.Model.Download;
using TORMENEX.VideoDownloader.ViewModels.Abstract;
using TORMENEX.GUI;
using TORMENEX.GUI.Layers.Infrastructure;
using TORMENEX.VideoDownloader.Model;
using TORMENEX.VideoDownloader.Resources;
using TORMENEX.GUI.Misc;
using TORMENEX.Model.DomainModels.Abstract;


namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Has no action yet. CanExecute is always true, but executing does nothing.
	/// </summary>
	public class DownloadControlLoadUrlListCommand : DownloadControlCommand<DownloadViewModel>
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
