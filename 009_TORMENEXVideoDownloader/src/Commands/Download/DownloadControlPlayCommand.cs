using TORMENEX.VideoDownloader.Commands.Download.Abstract;


namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Plays each selected download's file, or the row's own, in the default player.
	/// </summary>
	public class DownloadControlPlayCommand<T> : DownloadControlCommand<T> where T : TORMENEX.GUI.Abstract.ViewModel
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			foreach (string id in GetIDs(parameter))
				DownloadsModule.Preview(id);
		}
	}
}
