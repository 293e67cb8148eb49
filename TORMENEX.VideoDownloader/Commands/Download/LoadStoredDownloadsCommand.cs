using System;
using System.Linq;
using System.Threading;
using System.Collections.ObjectModel;

using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.Common.Tremble;
using TORMENEX.GUI;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.VideoDownloader.Abstract;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Loads the stored downloads that match the list's filter text into the view; the business
	/// layer starts again those that were left unfinished. Each download is stored as it changes,
	/// so nothing is left to save on exit.
	/// </summary>
	public class LoadStoredDownloadsCommand : DownloadCommand, IAsyncCommand
	{
		/// <summary>
		/// The filter text last given; null lists every stored download.
		/// </summary>
		private string filter;

		public LoadStoredDownloadsCommand()
		{
			// A burst of starts, as while the filter is typed, loads once.
			base.CurrentTask = new TrembleTask(LoadDownloads, LoadDownloadsCompleted, 500);
		}

		#region Methods

		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute()
		{
			base.CurrentTask.Start();
		}

		/// <summary>
		/// The list's filter box gives { filter text, confirmed }: a typed filter loads after a
		/// pause, a confirmed one (Enter) at once.
		/// </summary>
		public override void Execute(object parameter)
		{
			object[] filterAndConfirmation = parameter as object[] ?? new object[] { null, false };
			filter = filterAndConfirmation[0] as string;

			if ((bool)filterAndConfirmation[1])
				SyncExecute();
			else
				Execute();
		}

		public override void Cancel()
		{
			if (base.CanCancel)
			{
				base.CurrentTask.Cancel();
			}

		}

		public void SyncExecute()
		{
			base.CurrentTask.SyncStart();
		}


		private object LoadDownloads(CancellationToken cancellationToken, object parameters)
		{
			// The collection must exist before loading starts. Otherwise items would have nowhere
			// to go, so loading fails early.
			if (ViewModel.Items == null)
				throw new InvalidProgramException("There's no collection to put the items into");

			cancellationToken.ThrowIfCancellationRequested();

			return DownloadsModule.Load(filter).ToArray();
		}

		/// <summary>
		/// Runs once the task's result is set, and only for the newest load.
		/// </summary>
		private void LoadDownloadsCompleted(TrembleTask task, CancellationToken cancellationToken)
		{
			ProcessingFile[] processingFiles = (ProcessingFile[])task.Result;

			// The list changes from this thread: the collection hands its change notices to the
			// view's thread itself.
			ViewModel.Items.Clear();
			ViewModel.ClearProcessingDataCache();
			foreach (ProcessingFile processingFile in processingFiles)
			{
				ViewModel.AddProcessingFile(processingFile);
			}
		}
		#endregion

	}
}
