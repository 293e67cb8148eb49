using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Common.Diagnostics;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.VideoDownloader.Model.Download;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	public class DownloadControlRemoveAllCommand : DownloadControlCommand<DownloadViewModel>
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute(object parameter)
		{
			// Removes only ProcessingFileModel items. Other entries stay. Unlike removing
			// completed items, this neither checks for a null collection nor broadcasts a refresh.
			ViewModel.DownloadProcessingFilesCollection.RemoveAll
			(
				it =>
					it.Model is ProcessingFileModel
			);
		}
	}
}
