using TORMENEX.VideoDownloader.Commands.Download.Abstract;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Stops the selected downloads, or the row's own; the progress report then shows them stopped.
	/// </summary>
	public class DownloadControlStopCommand<T> : DownloadControlCommand<T> where T : TORMENEX.GUI.Abstract.ViewModel
	{
		public override void Execute(object parameter)
		{
			DownloadsModule.Stop(GetIDs(parameter));
		}
	}
}
