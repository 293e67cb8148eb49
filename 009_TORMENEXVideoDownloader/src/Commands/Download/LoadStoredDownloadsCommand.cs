using System;
using System.Linq;
using System.Threading;
using System.Collections.ObjectModel;

using TORMENEX.Model.Services;
using TORMENEX.VideoDownloader.Commands.Abstract;
using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.Common.Diagnostics;
using TORMENEX.Common.Tremble;
using TORMENEX.GUI;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Model.Download;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.Configuration;
using TORMENEX.VideoDownloader.Resources;
using TORMENEX.GUI.ViewModels.Common;
using TORMENEX.Model.Media.FormatsAndProviders;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Loads the saved session downloads into the view and registers the handler that saves the
	/// list again on exit.
	/// </summary>
	public class LoadStoredDownloadsCommand : DownloadCommand, IAsyncCommand
	{
		#region Methods

		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute()
		{
			// %% LOCALIZATION (Taskify)
			base.CurrentTask = Common.Tremble.Tremble.Taskify
			(
				(TaskHandlerWithCancellationToken)(token => LoadDownloads(token, null)),
				TaskCategory.General
			);
			// %%
		}

		public override void Execute(object parameter)
		{
			// %% LOCALIZATION (Taskify)
			base.CurrentTask = Common.Tremble.Tremble.Taskify
			(
				(TaskHandlerWithCancellationTokenAndState)LoadDownloads,
				TaskCategory.General,
				null
			);
			// %%
		}

		public override void Cancel()
		{
			if (base.CanCancel)
			{
				// %% LOCALIZATION
				base.CurrentTask.Cancel(Localize.Tremble_TaskCancel_Message);
				// %%
			}

		}

		public void SyncExecute()
		{
			LoadDownloads(CancellationToken.None, null);
		}


		private object LoadDownloads(CancellationToken cancellationToken, object parameters)
		{
			// The collection must exist before loading starts. Otherwise items would have nowhere
			// to go, so loading fails early.
			if (ViewModel.DownloadProcessingFilesCollection == null)
				throw new InvalidProgramException("There's no collection to put the items into");

			ProcessingFileModel[] models;
			IProcess downloaderProcess = null;
			ExceptionHandlerContainer exceptionHandler;

			Func<object> downloadWhole = delegate()
			{
				cancellationToken.ThrowIfCancellationRequested();

				#region Retrieving URL items list
                var downloadModels = Config.Storage.Session.AllDownloads.ToArray();
                var processingModels = new ProcessingFileModel[downloadModels.Length];

                var cnt = 0;
                foreach (var downloader in downloadModels)
                {
                    // Wraps each stored download in a processing model, keeping the stored order.
                    processingModels[cnt++] = ProcessingFileModel.GetInstance(downloader);
                }
				#endregion

				// %% LOCALIZATION
				downloaderProcess = new ArtificialProcess("Preparing downloader...");
				CurrentTask.AttachProcess(downloaderProcess);
				downloaderProcess.UpdateProcessState(2);
				// %%

				#region Add items to the view, all at once
				// %% LOCALIZATION
				downloaderProcess.SetStateToFinished("Assigning items to views...");
				// %%


				cancellationToken.ThrowIfCancellationRequested();

				// Queued to the UI without waiting. The handler reads the task's returned value,
				// so it depends on the task result having been set before it runs.
				DispatcherHelper.DispatchAsync
				(
					AssignProcessingFilesModelToViewModel
				);
				#endregion


				cancellationToken.ThrowIfCancellationRequested();

				return processingModels;
			};

			Action<TrembleTask> whenError = delegate(TrembleTask task)
			{
				if (downloaderProcess != null)
					downloaderProcess.SetStateToError("Seems like we failed!");
			};

			Action<TrembleTask> whenDone = delegate(TrembleTask task)
			{
				LoadDownloadsCompleted(task, cancellationToken);
			};

			// This runs synchronously. The done handler receives the task, and its returned value
			// is then passed back through models.
			Common.Tremble.Tremble.Instance.DoAsNeededWithHandlersSync
			(
				null,
				null,
				null,
				downloadWhole,
				whenError,
				whenDone,
				null,
				true,

				out models,
				out exceptionHandler
			);

			return models;
		}

		private void LoadDownloadsCompleted(TrembleTask task, CancellationToken cancellationToken)
		{
			try
			{
				ProcessingFileModel[] modelItems = task.ReturnedValueMaybeNull as ProcessingFileModel[];


				// A missing result resets the collection to an empty one before throwing, so the
				// view never holds a null collection.
				if (modelItems == null)
				{
					this.ViewModel.DownloadProcessingFilesCollection = new ObservableCollection<ViewModelCollectionItem>();
					throw new InvalidOperationException("Some magic occured, and We don't know why this has happened");
				}
				else
				{
					// An empty session returns before the exit handler is registered, so nothing
					// is saved on exit after loading an empty list.
					if (modelItems.Length == 0)
					{
						return;
					}
					else if (cancellationToken.IsCancellationRequested)
					{
						// On cancellation the task is cancelled, but the exit handler below is
						// still registered.
						task.Cancel(Localize.Tremble_TaskCancel_Message);
					}
				}

				Config.Storage.SaveOnExitHandler = delegate()
				{
					// At exit, each view model's first parent model supplies the data that is
					// stored. Every item must be a ProcessingFileModel, or the cast throws.
					var sessionModel = new Model.Session
					{
						SaveOnExitDownloads = this.ViewModel.DownloadProcessingFilesCollection.AsQueryable().Select(vm => vm.Model).Cast<ProcessingFileModel>().Select(model => ((ProcessingFileModel)model.GetParentModels().First()).Data).Cast<VideoFileProcessingData>().ToArray()
					};

					Config.Storage.Session = sessionModel;
				};
			}
			catch (Exception ex)
			{
				ExceptionHandlerContainer errorResult =
												Component
												.ExceptionHandlingManager
												.Handle
												(
													ex,
													HandleMode.HandleAsHardException
												);

				// The exception is rethrown unless the handler accepted a fix.
				if (!errorResult.ErrorFixAccepted)
					throw;
			}
		}

		private void AssignProcessingFilesModelToViewModel()
		{
			// A null task result throws at the foreach.
			foreach (ProcessingFileModel processingFileModel in (ProcessingFileModel[])(CurrentTask.ReturnedValueMaybeNull))
			{
				ProcessingFileViewModel processingFileViewModel =
						ProcessingFileViewModel.GetInstance(processingFileModel);

				ViewModel.DownloadProcessingFilesCollection.Add(processingFileViewModel);
			}
		}
		#endregion

	}
}
