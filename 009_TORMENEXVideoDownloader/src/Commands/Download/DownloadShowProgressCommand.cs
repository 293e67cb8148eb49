using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Extensions;
using System.IO;
using TORMENEX.Common.Diagnostics;
using TORMENEX.Common.Tremble;
using TORMENEX.GUI;
using TORMENEX.GUI.Layers.Infrastructure;
using TORMENEX.GUI.MessageBoxHelper;
using TORMENEX.GUI.Misc;
using TORMENEX.GUI.ViewHandlers.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.LightWeightCommunication;
using TORMENEX.Model;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Model.Media.FormatsAndProviders;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.Commands.Download.Abstract;
using TORMENEX.VideoDownloader.Layers.Infrastructure.ViewHandlers;
using TORMENEX.VideoDownloader.Model;
using TORMENEX.VideoDownloader.Model.Alerting.Abstract;
using TORMENEX.VideoDownloader.Model.Download;
using TORMENEX.VideoDownloader.Resources;
using TORMENEX.VideoDownloader.ViewModels.Download;

namespace TORMENEX.VideoDownloader.Commands.Download
{
	/// <summary>
	/// Reports download progress to the view model on the UI dispatcher, and turns finished items
	/// into a balloon, opened folders and an optional shutdown.
	/// </summary>
	public class DownloadShowProgressCommand : DownloadCommand, IAsyncCommand
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}

		public override void Execute()
		{
			// %% LOCALIZATION (Taskify)
			base.CurrentTask = Common.Tremble.Tremble.Taskify
			(
				"Loading downloads' progress...",
				LoadingDownloadsHandler,
				TaskCategory.General
			);
			// %%
		}

		public override void Execute(object parameter)
		{
			// %% LOCALIZATION (Taskify)
			base.CurrentTask = Common.Tremble.Tremble.Taskify
			(
				"Loading downloads' progress...",
				LoadingDownloadsHandler,
				TaskCategory.General,
				null
			);
			// %%
		}

		public override void Cancel()
		{
			if (!base.CanCancel)
				return;

			// %% LOCALIZATION
			base.CurrentTask.Cancel(Localize.Tremble_TaskCancel_Message);
			// %%
		}

		public void SyncExecute()
		{
			LoadingDownloadsHandler(CancellationToken.None, null);
		}


		/// <summary>
		/// The whole body runs inside one dispatch, so every view-model write below happens on the
		/// UI thread. A null state returns without touching anything.
		/// </summary>
		public void UpdateViewModelFromProgressBag(ProgressData<VideoFileProcessingData> progressBagState)
		{
			bool itemStateChanged, itemIsFinished, itemIsRunning, itemIsPreparing, itemHasError;

			DispatcherHelper.Dispatch
			(
				() =>
				{

					if (progressBagState != null)
					{
						// Overall percentage, truncated toward zero. For example, Progress 3 of
						// MaxProgress 8 gives 0.375 * 100, so 37. A MaxProgress of 0 gives a
						// double division result that the int cast does not guard.
						this.CurrentTaskProgress =
								(int)(
										(  progressBagState.Progress
										 / (double)progressBagState.MaxProgress  )
										 * 100  );

						// Completed items are gathered again on every update, so a bag that keeps
						// reporting finished items runs the balloon, folder and shutdown steps on
						// each call.
						List<ProgressBagItem<VideoFileProcessingData>> completedItems =
								progressBagState.Items
												.Where
												(
													it =>
														(it.Data.InnerFullState.IsInState(VideoFileProcessingDataState.DownloadFinishedWithoutErrors))
												)
												.ToList();

						if (completedItems.Count > 0)
						{
							if (C.Default.IsShowDownloadCompletedBalloon)
							{
								this.ShowBalloonWithListOfCompletedItems(completedItems);
							}

							if (C.Default.IsBrowseFolderWithCompletedFileAfterDownloadComplete)
							{
								this.BrowseAllFoldersWithCompletedFiles(completedItems);
							}

							// This step depends only on the setting, not on whether every item is
							// done. Any update with at least one finished item can start the
							// shutdown.
							this.AutoShutdownThisComputerWhenAllDone();
						}
					}

					if (progressBagState == null)
						return;

					foreach (ProgressBagItem<VideoFileProcessingData> progressBagItem in progressBagState.Items)
					{
						// State flags are pushed to the model only when the state differs from the
						// last read state. The progress and thumbnail fields below are rewritten
						// on every pass.
						itemStateChanged = progressBagItem.State != progressBagItem.LastReadState;
						itemIsPreparing = progressBagItem.Data.InnerState == VideoFileProcessingDataState.Preparing;
						itemIsRunning = progressBagItem.Data.InnerState == VideoFileProcessingDataState.Running;
						itemIsFinished = progressBagItem.Data.InnerState == VideoFileProcessingDataState.DownloadFinishedWithoutErrors;
						itemHasError = progressBagItem.Data.InnerState == VideoFileProcessingDataState.ErrorWhileRunning;

						// The view models are matched by file identity. A null collection yields
						// an empty array, so the loop is skipped instead of throwing.
						foreach (ProcessingFileViewModel processingFileVM in this.ViewModel.DownloadedFilesCollection
																				?.Where
																				(
																					it =>
																						it.Model is ProcessingFileModel
																						&&
																						it.Model.Data.InnerFile
																						==
																						progressBagItem.Data.InnerFile
																				)
																				?? new ProcessingFileViewModel[0])
						{
							if (itemStateChanged)
							{
								processingFileVM.Model.Data.SetAndPublishStateFlags
								(
									progressBagItem.Data.InnerFullState
								);
							}

							// Per-file percentage, truncated the same way. For example, 512 of
							// 2048 gives 25.
							int percentProgress = (int)
							(
								(
									  progressBagItem.Data.InnerFileDownloader.Progress.Value
									/
									(double)progressBagItem.Data.InnerFileDownloader.Progress.MaxValue
								)
								* 100
							);


							if (itemIsRunning || itemIsFinished)
							{
								processingFileVM.ProgressBarValue = percentProgress;
								// %% LOCALIZATION
								processingFileVM.ProgressStateDescription =
											MessagePatterns.DownloadedPercentageLabelPattern
											.Fill(percentProgress);
								// %%
							}


							// While preparing, the title is built from the downloader's runtime
							// type name split at its capital letters, and the bar resets to 0.
							if (itemIsPreparing)
							{
								String titleTemplate =
												RegexHelper.FixTextForPrintable
												(
													RegexHelper.SplitAtCapitalLetters
													(
														progressBagItem.Data.InnerFileDownloader.GetType().Name
													),
													true
												);

								// %% LOCALIZATION
								processingFileVM.TitleDescription =
												MessagePatterns.DownloadPreparingCaptionPattern.Fill
												(
													titleTemplate
												);

								// A null or empty ModelUrl shows an empty string instead of
								// ShortModelUrl.
								processingFileVM.ProgressStateDescription =
												MessagePatterns.DownloadPreparingTextPattern.Fill
												(
													String.IsNullOrEmpty
													(
														processingFileVM.ModelUrl
													)
													?
													String.Empty
													:
													processingFileVM.ShortModelUrl
												);
								// %%

								processingFileVM.ProgressBarValue = 0;
							}
							else
							{
								// Thumbnails change only outside the preparing state. A state that
								// is none of these three keeps its previous animation.
								if (itemIsRunning)
									processingFileVM.AnimationThumbnail =
										   processingFileVM.loop_gif_progress_animation;
								else if (itemHasError)
									processingFileVM.AnimationThumbnail =
										   processingFileVM.loop_gif_error_animation;
								else if (itemIsFinished)
									processingFileVM.AnimationThumbnail =
										   processingFileVM.static_gif_done_animation;
							}


							if (itemHasError)
							{
								// A popup is raised only when the error state reports an actual
								// error. An error state without one updates nothing here.
								if (progressBagItem.Data.InnerFileDownloader.ErrorState.IsThereAnyStateError)
								{
									String errorDesc, errorTechDesc;

									// %% LOCALIZATION
									Assert.ExpressivelyFalse
									(
										Thread.CurrentThread.Name == TORMENEX.GUI.Threading.WpfHacks.HostWindow.Dispatcher.Thread.Name,
										"",
										"It's very bizarre that this check passed as true",
										"There was an error"
									);

									// Each of these assignments sets the view-model property and
									// keeps the same text in a local for the message. The false
									// and true arguments pick the plain and the technical report.
									errorDesc = processingFileVM
												.ErrorDescription = this.ReportError
												(
													progressBagItem.Data.InnerFileDownloader.ErrorState,
													false
												);

									errorTechDesc = processingFileVM
													.ErrorTechnicalDetailsDescription = this.ReportError
													(
														progressBagItem.Data.InnerFileDownloader.ErrorState,
														true
													);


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
									// A null ShortUrl is replaced with a placeholder, so the
									// pattern always receives two arguments.
									String errorDescFilled = errorDescPatt.Fill
															(
																progressBagItem.Data.InnerFileDownloader
																			   .SourceFile.ShortUrl ?? "Nothing?!",
																errorDesc
															);

									CommunicationWrapper communicationWrapper =
											new CommunicationWrapper
											(
												CommunicationFacilityItem.WindowsCommonDialog,
												CommunicationChannel.WpfMessageBox,
												Localize.Common_Error,
												null,
												errorDescFilled
											);
									// %%
									if (Environment.IsSingleInstanceApplication)
										Component
										.CommunicationManager
										.Broadcast(communicationWrapper);
									else
										Component
										.CommunicationManager
										.BroadcastToItself(communicationWrapper);
								}
							}
						}
					}

				}
			);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BrowseAllFoldersWithCompletedFiles(List<ProgressBagItem<VideoFileProcessingData>> completedProgressBagItems)
		{
			// One Explorer window opens per distinct folder. For example, three files in two
			// folders open two windows.
			DispatcherHelper.DispatchAsync
			(
				() =>
				{

					var byDirectory = completedProgressBagItems
										.GroupBy
										(
											it =>
												Path.GetDirectoryName(it.Data.InnerFile.FullName)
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
			// Both branches of this check end the method, so the setting changes nothing here.
			if (C.Default.IsAutoCloseAfterDownloadComplete)
				return;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AutoShutdownThisComputerWhenAllDone()
		{
			if (C.Default.IsShutdownComputerAfterDownloadComplete)
				Windows.ShutdownThisComputer();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RemoveCompletedDownloads(ViewModelCollectionItem[] completedDownloadViewModels)
		{
			DispatcherHelper.DispatchAsync
			(
				() =>
				{

					// An empty array returns before the collection is touched or the view is
					// refreshed.
					if (completedDownloadViewModels.IsEmpty())
						return;

					this.ViewModel.DownloadProcessingFilesCollection
					.RemoveAll
					(
						i =>
							completedDownloadViewModels.Contains(i)
					);

					this.BroadcastForViewRefresh();

				}
			);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ShowBalloonWithListOfCompletedItems(List<ProgressBagItem<VideoFileProcessingData>> completedProgressBagItems)
		{
			DispatcherHelper.DispatchAsync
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
																	(Path.GetDirectoryName(it.Data.InnerFile.FullName))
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


						// A null DownloadedFilesCollection leaves this array null, and the loop
						// below would then throw.
						ProcessingFileViewModel[] processingVMFilesOfCompletedItems = this.ViewModel.DownloadedFilesCollection
																?.WhereToArray
																(
																	it =>
																			it.Model is ProcessingFileModel
																			&&
																			completedProgressBagItemsArray.Any
																			(
																				comIt =>
																						it.Model.Data.InnerFile
																						==
																						comIt.Data.InnerFile
																			)
																);

						foreach
						(
							VideoFileProcessingData processingCompleteVideoFile
							in
							processingVMFilesOfCompletedItems.Select
							(
								vm =>
										vm.Model.Data
							)
						)
						{
							completedMessageBld.AppendLine
							(
								processingCompleteVideoFile.InnerFile.Name
							);
						}
					}
					else
					{
						IEnumerable<IGrouping<string, ProgressBagItem<VideoFileProcessingData>>>
						completedItemsByFolder = completedProgressBagItems.GroupBy
						(
							it =>
								Path.GetDirectoryName(it.Data.InnerFile.FullName)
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
						Localize.DownloaderTitle_Caption__Text,
						completedMessageBld.ToString(),
						MessageBoxImageKind.Information,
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
