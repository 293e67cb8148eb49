using System.Windows;
using TORMENEX.Model;
using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Common.Diagnostics;
using TORMENEX.Common.Tremble;
using TORMENEX.Common.IO;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Layers.Infrastructure.ViewHandlers;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.VideoDownloader.Model.Download;
using TORMENEX.VideoDownloader.Model.Alerting.Abstract;
using TORMENEX.GUI.MessageBoxHelper;
using TORMENEX.GUI;
using TORMENEX.GUI.Layers.Infrastructure;
using TORMENEX.VideoDownloader.Model;
using System.Extensions;
using TORMENEX.VideoDownloader.Resources;
using TORMENEX.GUI.Misc;
using TORMENEX.GUI.ViewHandlers.Abstract;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.Configuration;


namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Has no action yet. CanExecute is always true, but executing does nothing.
	/// </summary>
	public class DownloadControlPlayCommand<T> : DownloadControlCommand<T> where T : TORMENEX.GUI.Abstract.ViewModel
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
