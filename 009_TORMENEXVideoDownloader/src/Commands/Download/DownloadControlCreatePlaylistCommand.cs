using System.IO;

using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.VideoDownloader.ViewModels;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Writes the files of the finished downloads, one a line, to an .m3u playlist the user names.
	/// </summary>
	public class DownloadControlCreatePlaylistCommand : DownloadControlCommand<DownloadViewModel>
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			string fileName = SelectFileToSave("M3U|*.m3u");
			if (fileName.Length > 0)
				File.WriteAllLines(fileName, GetCompletedFiles());
		}
	}
}
