using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.Media.FormatsAndProviders;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Has no action yet. Executing it does nothing.
	/// </summary>
	public class DownloadControlBrowseCommand<T> : DownloadControlCommand<T> where T : TORMENEX.GUI.Abstract.ViewModel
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
