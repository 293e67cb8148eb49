using TORMENEX.VideoDownloader.Commands.Download.Abstract;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Starts the selected downloads, or the row's own, again; those that can't start are skipped.
	/// </summary>
	public class DownloadControlStartCommand<T> : DownloadControlCommand<T> where T : TORMENEX.GUI.Abstract.ViewModel
	{
		public override void Execute(object parameter)
		{
			DownloadsModule.Start(GetIDs(parameter));
		}
	}
}
