using TORMENEX.VideoDownloader.Commands.Download.Abstract;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Stops and deletes the selected downloads, or the row's own, and takes their rows off the
	/// list.
	/// </summary>
	public class DownloadControlRemoveCommand<T> : DownloadControlCommand<T> where T : TORMENEX.GUI.Abstract.ViewModel
	{
		public override void Execute(object parameter)
		{
			RemoveRows(GetRows(parameter));
		}
	}
}
