using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.IO;
using Ninject;
using TORMENEX.Common.Tremble;
using System.Windows.Controls;
using TORMENEX.GUI;
using TORMENEX.GUI.Misc;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model;
using TORMENEX.GUI.Views;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.VideoDownloader.GUI.Controls.Templates;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Download;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Reports download progress to the view model, and turns finished items
	/// into a balloon, opened folders and an optional shutdown.
	/// The business layer's progress report carries only the items that changed since the one
	/// before, so each finished download is told once.
	/// </summary>
	public class DownloadShowProgressCommand : DownloadCommand, IAsyncCommand
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		/// <summary>
		/// Asks the business layer for the progress of every download now; the report comes back
		/// through the presenter to Execute(report).
		/// </summary>
		public override void Execute()
		{
			DownloadsModule.PrepareProgressData(true);
		}

		public override void Execute(object parameter)
		{
			UpdateViewModelFromProgressBag(parameter as ProgressData<VideoFileProcessingData>);
		}

		public override void Cancel()
		{
			if (!base.CanCancel)
				return;

			base.CurrentTask.Cancel();
		}

		public void SyncExecute()
		{
			Execute();
		}


		/// <summary>
		/// Rows are updated on the reporting thread: the row properties notify bindings on any
		/// thread, and the list hands its own change notices to the view's thread; what shows a
		/// window runs on the screen's thread. A null state returns without touching anything.
		/// </summary>
		public void UpdateViewModelFromProgressBag(ProgressData<VideoFileProcessingData> progressBagState)
		{
			bool itemIsFinished, itemHasError;

					if (progressBagState != null)
					{
						List<ProgressBagItem<VideoFileProcessingData>> completedItems =
								progressBagState.ChangedItems
												.Where
												(
													it =>
														(it.IsProcessingFileCompleted)
												)
												.ToList();

						if (completedItems.Count > 0)
						{
							this.ShowBalloonWithListOfCompletedItems(completedItems);

							if (ViewModel.Settings.AutoOpenOutputFolderWhenDone)
							{
								this.BrowseAllFoldersWithCompletedFiles(completedItems);
							}

							if (ViewModel.Settings.AutoRemoveCompletedItems)
							{
								this.ViewModel.DownloadControlRemoveCompletedCommand.Execute(null);
							}

							// Only once no download is left running.
							if (progressBagState.ProcessingItemsCount == 0)
							{
								this.AutoCloseThisWindowWhenDone();
								this.AutoShutdownThisComputerWhenAllDone();
							}
						}
					}

					if (progressBagState == null)
						return;

					foreach (ProgressBagItem<VideoFileProcessingData> progressBagItem in progressBagState.ChangedItems)
					{
						itemIsFinished = progressBagItem.IsProcessingFileCompleted;
						itemHasError = progressBagItem.ProcessingData.Status == ProcessingStatus.Faulted;

						// The row is found by the stage's data; a download that is no longer
						// listed is skipped.
						ProcessingFileViewModel processingFileVM = (ProcessingFileViewModel)this.ViewModel.FindProcessingFileViewModelByProcessingDataID(progressBagItem.ProcessingData.ID);
						if (processingFileVM == null)
							continue;

						bool couldStart = processingFileVM.CanStart, couldStop = processingFileVM.CanStop;
						processingFileVM.SetProcessingData(progressBagItem.ProcessingData, progressBagItem.TargetFileFolder, progressBagItem.TargetFileName, progressBagItem.FileDuration);
						if (processingFileVM.CanStart != couldStart || processingFileVM.CanStop != couldStop)
							this.RequeryStartAndStop(processingFileVM);

						if (itemHasError && !itemIsFinished)
						{
							const String errorDescPatt =
												"Sorry, there was a problem while processing"
												+ " " +
												"{0}"
												+ "."
												+ "\r\n\r\n"
												+
												"The problem was described as below."
												+ "\r\n\r\n" +
												"{1}";
							// A null Url is replaced with a placeholder, so the pattern always
							// receives two arguments.
							String errorDescFilled = String.Format
												(
													errorDescPatt,
													processingFileVM.Url ?? "Nothing?!",
													processingFileVM.Error
												);

							DispatchAsync(() => MessageBoxView.ShowError(errorDescFilled));
						}
					}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BrowseAllFoldersWithCompletedFiles(List<ProgressBagItem<VideoFileProcessingData>> completedProgressBagItems)
		{
			// One Explorer window opens per distinct folder. For example, three files in two
			// folders open two windows.
			DispatchAsync
			(
				() =>
				{

					var byDirectory = completedProgressBagItems
										.GroupBy
										(
											it =>
												it.TargetFileFolder
										);

					foreach (var grouping in byDirectory)
					{
						Process.Start("Explorer", grouping.Key);
					}

				}
			);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AutoCloseThisWindowWhenDone()
		{
			// The main window closes as the tray menu's Exit closes it.
			if (ViewModel.Settings.AutoCloseThisWindowWhenDone)
				DispatchAsync(() => Connector.Kernel.Get<MainWindowViewModel>().ExitWindowCommand.Execute(YouTubeDownloaderWindow.Instance));
		}

		/// <summary>
		/// The row's own Start and Stop buttons ask again whether they are enabled: on the screen's
		/// thread, or at once while no screen has been built.
		/// </summary>
		private void RequeryStartAndStop(ProcessingFileViewModel row)
		{
			Action requery = () =>
			{
				row.DownloadControlStartCommand.RaiseCanExecuteChanged();
				row.DownloadControlStopCommand.RaiseCanExecuteChanged();
			};
			if (Presenter.View != null)
				GUIUtils.BeginInvokeInMainThread(requery);
			else
				requery();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AutoShutdownThisComputerWhenAllDone()
		{
			if (ViewModel.Settings.AutoShutdownThisComputerWhenAllDone)
				TORMENEX.GUI.Misc.Windows.ShutdownThisComputer();
		}

		/// <summary>
		/// One balloon line for each finished file, whose buttons open its folder and play it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private UserControl[] CreateBalloonItems(ProgressBagItem<VideoFileProcessingData>[] completedProgressBagItems)
		{
			var balloonItems = new List<UserControl>();
			foreach (ProgressBagItem<VideoFileProcessingData> completedProgressBagItem in completedProgressBagItems)
			{
				balloonItems.Add(new BalloonItemTemplate
				{
					DataContext = new DownloadBalloonViewModelItem
					{
						Text = completedProgressBagItem.TargetFileName,
						TargetFile = completedProgressBagItem.GetTargetFile(),
						OpenFolderCommand = this.ViewModel.DownloadControlOpenFolderCommand,
						PreviewCommand = this.ViewModel.DownloadControlPreviewCommand
					}
				});
			}
			return balloonItems.ToArray();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ShowBalloonWithListOfCompletedItems(List<ProgressBagItem<VideoFileProcessingData>> completedProgressBagItems)
		{
			DispatchAsync
			(
				() =>
				{

					const String completedAnnounceTemplate = "{0} downloads are now complete!";
					const String completedAnnounceTemplateSingular = "{0} download is now complete!";
					const String completedAnnounceTemplatePlural = "{0} downloads are now complete!";

					ProgressBagItem<VideoFileProcessingData>[]
					completedProgressBagItemsArray = completedProgressBagItems
													.ToArray();

					// True when all completed files share one folder, or when the list is empty.
					// That choice selects between the file-name list and the per-folder summary.
					Boolean completedInSameFolder = completedProgressBagItemsArray
														.Select
														(
															it =>
																	(it.TargetFileFolder)
														)
														.Distinct()
														.Count()
														<= 1;

					StringBuilder completedMessageBld = new StringBuilder();
					if (!completedInSameFolder)
					{
						// When the files are spread over several folders, the plural header is
						// always used. Each folder line then picks its own singular or plural
						// form.
						completedMessageBld.AppendFormat
						(
							completedAnnounceTemplate,
							completedProgressBagItems.Count
						);
						completedMessageBld.AppendLine();
					}

					if (completedInSameFolder)
					{
						if (completedProgressBagItems.Count == 1)
							completedMessageBld.AppendFormat
							(
								completedAnnounceTemplateSingular,
								completedProgressBagItems.Count
							);
						else
							completedMessageBld.AppendFormat
							(
								completedAnnounceTemplatePlural,
								completedProgressBagItems.Count
							);

						completedMessageBld.AppendLine();
						completedMessageBld.AppendLine();


						foreach
						(
							ProgressBagItem<VideoFileProcessingData> processingCompleteVideoFile
							in
							completedProgressBagItemsArray
						)
						{
							completedMessageBld.AppendLine
							(
								processingCompleteVideoFile.TargetFileName
							);
						}
					}
					else
					{
						IEnumerable<IGrouping<string, ProgressBagItem<VideoFileProcessingData>>>
						completedItemsByFolder = completedProgressBagItems.GroupBy
						(
							it =>
								it.TargetFileFolder
						)
						.ToArray();

						const String achievedAnnounceFolderTemplateSingular =
															"{0} of them is in \"{1}\"";

						const String achievedAnnounceFolderTemplatePlural =
															"{0} of them are in \"{1}\"";

						foreach (IGrouping<string, ProgressBagItem<VideoFileProcessingData>> completedItemInOneFolder in completedItemsByFolder)
						{
							if (completedItemInOneFolder.Count() == 1)
								completedMessageBld.AppendFormat
								(
									achievedAnnounceFolderTemplateSingular,
									completedItemInOneFolder.Count(),
									completedItemInOneFolder.Key
								);
							else
								completedMessageBld.AppendFormat
								(
									achievedAnnounceFolderTemplatePlural,
									completedItemInOneFolder.Count(),
									completedItemInOneFolder.Key
								);

							completedMessageBld.AppendLine();
							completedMessageBld.AppendLine();
						}
					}


					// %% LOCALIZATION
					TORMENEX.GUI.Misc.Windows.ShowBalloon
					(
						Localizator.Localizate(Localizator.CreateString("DownloadsCompleted")),
						completedMessageBld.ToString(),
						this.CreateBalloonItems(completedProgressBagItemsArray),
						TimeSpan.FromSeconds(20),
						delegate
						{ },
						this.BroadcastForViewRefresh
					);
					// %%

				}
			);
		}

	}
}
