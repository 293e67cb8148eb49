using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Has no action yet. Executing it does nothing.
	/// </summary>
	public class DownloadControlOpenFolderCommand<T> : DownloadControlCommand<T> where T : TORMENEX.GUI.Abstract.ViewModel
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{

		}
	}
}
