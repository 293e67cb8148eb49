using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Copies the files of the finished downloads to a folder the user picks.
	/// </summary>
	public class DownloadControlCopyAllToFolderCommand : DownloadControlCommand<DownloadViewModel>
	{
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
