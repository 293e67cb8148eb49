/*
 * Execute asks for a target folder through the localized picker and passes the base class's
 * completed-file list to the copy helper; a zero-length folder path ends the command without
 * copying.
 */
using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.GUI;
using TORMENEX.GUI.Misc;
using System.Windows;
using TORMENEX.Model;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Copies the files of the finished downloads to a folder the user picks.
	/// </summary>
	public class DownloadControlCopyAllToFolderCommand : DownloadControlCommand<DownloadViewModel>
	{
		/// <summary>
		/// Returns true without looking at the parameter, so the command stays enabled even when no
		/// download has finished yet.
		/// </summary>
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			string folder = GUIUtils.SelectFolder(Localizator.CreateString("CopyAllToFolder"));
			if (folder.Length > 0)
				GUIUtils.CopyFiles(GetCompletedFiles(), folder);
		}
	}
}
