using System.IO;
using TORMENEX.GUI;
using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Opens the folder of each selected download, or of the row's own, or of the file it is given
	/// (the finished balloon's line), in the file manager.
	/// </summary>
	public class DownloadControlOpenFolderCommand<T> : DownloadControlCommand<T> where T : TORMENEX.GUI.Abstract.ViewModel
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			if (parameter is string)
				GUIUtils.BrowseFolder(Path.GetDirectoryName((string)parameter), Localizator.CreateString("FolderDoesNotExist"));
			else
				foreach (ProcessingFileViewModel row in GetRows(parameter))
					GUIUtils.BrowseFolder(row.Folder, Localizator.CreateString("FolderDoesNotExist"));
		}
	}
}
