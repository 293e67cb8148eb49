using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Opens the add-download dialog for one kind of source: a link, a playlist, a batch of links,
	/// a direct file, or text whose kind is told from it (quick add).
	/// </summary>
	public class DownloadTaskCommand : DownloadCommand
	{
		private readonly DownloadTaskSourceType sourceType;

		public DownloadTaskCommand(DownloadTaskSourceType sourceType)
		{
			this.sourceType = sourceType;
		}

		public override void Execute(object parameter)
		{
			CreateDownloadTask(sourceType);
		}
	}
}
