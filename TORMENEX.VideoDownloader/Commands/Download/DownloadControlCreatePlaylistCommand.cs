using System.Windows;

using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Common.Tremble;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.GUI;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.GUI.Misc;
using System.IO;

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
