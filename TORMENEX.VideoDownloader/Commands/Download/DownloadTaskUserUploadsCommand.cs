using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Opens the add-download dialog for a user's uploads page, whose videos it downloads.
	/// </summary>
	public class DownloadTaskUserUploadsCommand : DownloadCommand
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			CreateDownloadTask(DownloadTaskSourceType.UserIDUploads);
		}
	}
}
