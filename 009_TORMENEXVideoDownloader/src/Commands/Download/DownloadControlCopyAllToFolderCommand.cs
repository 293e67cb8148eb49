using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.VideoDownloader.Model.Download;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.GUI;
using TORMENEX.GUI.Layers.Infrastructure;
using TORMENEX.VideoDownloader.Model.Alerting.Abstract;
using TORMENEX.VideoDownloader.Resources;
using TORMENEX.Common.Diagnostics;
using TORMENEX.Common.IO;
using TORMENEX.GUI.Misc;
using TORMENEX.GUI.MessageBoxHelper;
using System.Windows;
using TORMENEX.Model;
using System.Extensions;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Has no action yet. CanExecute is always true, but executing does nothing.
	/// </summary>
	public class DownloadControlCopyAllToFolderCommand : DownloadControlCommand<DownloadViewModel>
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
