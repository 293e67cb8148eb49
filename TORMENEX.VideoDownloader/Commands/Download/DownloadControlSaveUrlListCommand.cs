using System.IO;
using System.Linq;
using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Writes the links of the listed downloads, one a line, to a text file the user names.
	/// </summary>
	public class DownloadControlSaveUrlListCommand : DownloadControlCommand<DownloadViewModel>
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			string fileName = SelectFileToSave("Text|*.txt");
			if (fileName.Length > 0)
				SaveUrlList(fileName);
		}

		internal void SaveUrlList(string fileName)
		{
			File.WriteAllLines(fileName, GetRows(ViewModel.Items).Select(it => it.Url));
		}
	}
}
