using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Common.Diagnostics;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.VideoDownloader.Model.Download;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.GUI;
using TORMENEX.Model;
using System.Extensions;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	public class DownloadControlRemoveCompletedCommand : DownloadControlCommand<DownloadViewModel>
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			// A null collection makes this a no-op, and no refresh is broadcast.
			if (ViewModel.DownloadProcessingFilesCollection == null)
				return;

			// Only items whose data is VideoFileProcessingData in the finished-without-errors
			// state are removed. Other kinds of items and errored items stay.
			ViewModel.DownloadProcessingFilesCollection.RemoveAll
			(
				it =>
					(((it.Model as ProcessingFileModel)?.Data as VideoFileProcessingData)
					?.InnerFullState.IsInState(VideoFileProcessingDataState.DownloadFinishedWithoutErrors))
					?? false
			);

			BroadcastForViewRefresh();
		}
	}
}
