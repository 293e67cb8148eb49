using TORMENEX.Common;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using TORMENEX.Model.Media.DomainModels.MetadataParts;
using TORMENEX.Model.Media.DomainModels.ModificationParts;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.Model.UIIntegration;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.DownloadTask;
using TORMENEX.VideoDownloader.WEB;
using TORMENEX.WebPageContentParser;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using TORMENEX.WebPageContentParser.YouTubeAPI;

namespace TORMENEX.VideoDownloader.Presenters
{
    /// <summary>
    /// Maps a download task between its model and view model and fills the format and preset lists.
    /// </summary>
    public class DownloadTaskPresenter : BasePresenter
    {
        private DownloadTaskViewModel downloadTaskViewModel;
        private Model.DomainModels.DownloadTask downloadTask;
        
        /// <summary>
        /// Errors are logged and yield an empty list so the picker shows nothing instead of
        /// failing.
        /// </summary>
        private IEnumerable<ViewModelCollectionItem> DataLoaderForFormats(string loaderFilter, CancellationToken cancellationToken)
        {
            try
            {
                var filter = loaderFilter;
                return GetViewModelFormats(filter);
            }
            catch (Exception ex)
            {
                StaticServiceResolver.LogService.LogException(ex);
            }
            return new List<ViewModelCollectionItem>();
        }

        private IEnumerable<ViewModelCollectionItem> DataLoaderForPresets(string loaderFilter, CancellationToken cancellationToken)
        {
            try
            {
                // Presets follow the formats currently selected in the view model.
                return GetViewModelPresets(downloadTaskViewModel.AvailableTargetFormats.Where(it => it.IsSelected).Select(it => it.Value).OfType<MediaFormat>(), loaderFilter, out _);
            }
            catch (Exception ex)
            {
                StaticServiceResolver.LogService.LogException(ex);
            }
            return new List<ViewModelCollectionItem>();
         }

        private void TargetFormat_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FillViewModelFormats();
        }

        /// <summary>
        /// Prepares the task, creating any missing parts, and adds one processing file; returns an
        /// empty array if anything throws.
        /// </summary>
        public ProcessingFile[] CreateProcessingFiles(DownloadTaskSourceType sourceType, string defaultValueForSource = null, ProcessingFile existingProcessingFile = null)
        {
            try
            {
                if (downloadTask.Sources == null) downloadTask.Sources = new DownloadTaskSource();
                if (downloadTask.Sources.ProcessingFiles == null) downloadTask.Sources.ProcessingFiles = new List<ProcessingFile>();
                // A new target list starts with one target because Targets[0] is written below.
                if (downloadTask.Targets == null) downloadTask.Targets = new List<DownloadTaskTarget> { new DownloadTaskTarget() };

                downloadTask.Sources.SelectedType = sourceType;
                if (downloadTask.Meta == null) downloadTask.Meta = new ProcessingMeta();
                downloadTask.Meta.DownloadedBytesSoFar = 0;
                if (downloadTask.Targets?.FirstOrDefault() == null) downloadTask.Targets?.Add(new DownloadTaskTarget());
                switch (sourceType)
                {
                    case DownloadTaskSourceType.Uri: downloadTask.Sources.Uri = defaultValueForSource; break;
                    case DownloadTaskSourceType.File: downloadTask.Sources.File = defaultValueForSource; break;
                    // Only Uri and File sources are handled; anything else lands in the catch and
                    // returns an empty array.
                    default:
                        throw new ApplicationException("SelectedType is not supported yet!");
                }

                // A new file is started from the task only when none is passed in; Finalize runs
                // only for a passed-in one.
                var currentProcessingFile = existingProcessingFile != null ? existingProcessingFile : LongTask.Start<ProcessingFile>(downloadTask);
                if (currentProcessingFile.Metadata == null) currentProcessingFile.Metadata = new MediaMetadata();
                if (currentProcessingFile.Metadata.Comment == null) currentProcessingFile.Metadata.Comment = new MediaCommentMetadata();
                var targetFormat = Default.TargetFormats.FirstOrDefault(it => it.IsSelected);
                // With nothing selected the first default format is marked selected, changing the
                // shared default.
                if (targetFormat == null) { targetFormat = Default.TargetFormats.First(); targetFormat.IsSelected = true; }
                // A copy is stored so edits to this task's format leave the defaults unchanged.
                downloadTask.Targets[0].MediaFormat = MediaFormat.GenerateCopy(targetFormat);
                currentProcessingFile.Metadata.Comment.Source = downloadTask.Sources.SelectedFileName;
                currentProcessingFile.Modification = new MediaModification();
                currentProcessingFile.Modification.Trimming = new TrimmingModifier();

                currentProcessingFile.ProcessingState = ProcessingStateEnum.NotProcessed;
                downloadTask.Sources.ProcessingFiles.Add(currentProcessingFile);

                if (existingProcessingFile != null)
                    Finalize(currentProcessingFile);

                return new[] { currentProcessingFile };
            }
            catch (Exception ex)
            {
                StaticServiceResolver.LogService.LogException(ex);
            }
            return new ProcessingFile[0];
        }

        /// <summary>
        /// Splits pasted text on newline, tab, space, comma and pipe; e.g. "a, #b" yields ["a"].
        /// Pieces starting with "#" or "http#" are dropped.
        /// </summary>
        private string[] ParseTextAsUrls(string text)
        {
            List<string> urls = new List<string>();
            foreach (string item in text.Split('\n', '\t', ' ', ',', '|'))
            {
                if (!String.IsNullOrWhiteSpace(item) && !(item.StartsWith("#") || item.StartsWith("http#")))
                    urls.Add(item);
            }
            return urls.ToArray();
        }

        /// <summary>
        /// Only a new task with a raw Uri and no page result is resolved here; a page result
        /// supplies the links directly.
        /// </summary>
        private void AssignModelToViewModel(Model.DomainModels.DownloadTask downloadTask, bool isItNewTask)
        {
            List<DownloadTaskUriViewModel> detectedUris = new List<DownloadTaskUriViewModel>();
            if (downloadTask.Sources.PageResult == null && downloadTask.Sources.Uri != null && isItNewTask)
            {
                downloadTask.Meta = new ProcessingMeta();
                downloadTask.Meta.DownloadedBytesSoFar = 0;
                string fileNameInUrl = !downloadTask.Sources.Uri.Contains('/') ? null : downloadTask.Sources.Uri.Split('/').Last();
                bool isValidUri = Uri.TryCreate(downloadTask.Sources.Uri, UriKind.Absolute, out Uri uriResult) && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
                bool isYouTubeUri = isValidUri && YoutubeRetriever.IsSupported(uriResult);
                if (isYouTubeUri || (!downloadTask.Sources.Uri.Contains(' ') && downloadTask.Sources.Uri.Contains('/') && !string.IsNullOrWhiteSpace(fileNameInUrl) && fileNameInUrl.Contains('.')))
                {
                    // Each piece must be an absolute URI, otherwise the Uri constructor throws.
                    foreach (string item in downloadTask.Sources.Uri.Split(new[] { '\r', '\n', '\t', ' ', '|' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        Uri uri = new Uri(item);
                        string result = StaticServiceResolver.DownloaderFactory.GetDisplayName(uri);

                        if (!String.IsNullOrWhiteSpace(result))
                            detectedUris.Add(new DownloadTaskUriViewModel { Uri = uri, FileName = result });
                    }
                }
                else if (downloadTask.Sources.Uri != null && isValidUri)
                {
                    // A valid link that is neither supported nor a direct file is expanded into
                    // one watch link per video and playlist ID, joined by newlines.
                    downloadTask.Sources.Uri = string.Join(Environment.NewLine, YouTubeRetrieverHelpers.CalculateVideoPlaylistIds(uriResult)
                                                                                                       .Select(it => $"https://www.youtube.com/watch?v={it.VLinkId ?? it.VID}&list={it.ListLinkId}"));
                }

                if (detectedUris.Count == 0)
                {

                    // For a single link not handled as a list, the resolved display name replaces
                    // the source text.
                    if (YoutubeRetriever.IsNotSupported(downloadTask.Sources.Uri) && !YoutubeRetriever.IsTextYoutubeURIList(downloadTask.Sources.Uri))
                    {
                        string result = StaticServiceResolver.DownloaderFactory.GetDisplayName(!isValidUri ? new NotValidUri() : uriResult, isMultipleMedia: false);
                        if (!String.IsNullOrWhiteSpace(result))
                            downloadTask.Sources.Uri = result;
                    }
                    else
                    {
                        // Keyed by URL ID, so two links with the same ID make Add throw.
                        var listOfUris = new Dictionary<string, string>();

                        foreach (var uri in downloadTask.Sources.Uri?.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                        {
                            string result = StaticServiceResolver.DownloaderFactory.GetDisplayName(new Uri(uri), isMultipleMedia: true);
                            if (!String.IsNullOrWhiteSpace(result))
                                listOfUris.Add(YoutubeRetrieverHelpers.ReturnUrlId(result), result);
                        }

                        // A list with one entry collapses back to a single source Uri.
                        if (listOfUris?.Count == 1)
                            downloadTask.Sources.Uri = listOfUris.Values.ToArray()[0];
                        
                        downloadTask.Sources.PlaylistUris = listOfUris?.Values.ToArray();
                    }
                }
            }
            else if (downloadTask.Sources.PageResult != null)
            {
                detectedUris.AddRange(downloadTask.Sources.PageResult.Select(it =>
                    new DownloadTaskUriViewModel
                    {
                        Uri = new Uri(it.Uri),
                        FileName = it.FileName
                    }));
                // The first page result becomes the task's main Uri.
                downloadTask.Sources.Uri = downloadTask.Sources.PageResult.First().Uri;
            }

            if (downloadTask.Sources.ProcessingFiles == null)
                downloadTask.Sources.ProcessingFiles = new List<ProcessingFile>();
            // Detected links each become a processing file; with none, one is built from the
            // selected source.
            FillProcessingFilesFromDownloadTask(detectedUris.ToArray(), downloadTask, downloadTask.Sources.ProcessingFiles);
        }

        private void AssignViewModelToModel(DownloadTaskViewModel viewModel, Model.DomainModels.DownloadTask downloadTask)
        {
            if (viewModel.Duration == null)
                viewModel.Duration = new MediaTrimmingViewModel();
            if (viewModel.Duration.From == null)
                viewModel.Duration.From = new MediaTimeSpanViewModel();
            if (viewModel.Duration.To == null)
                viewModel.Duration.To = new MediaTimeSpanViewModel();

            // Null if either end is null; e.g. 00:01:30 to 00:02:00 gives 00:00:30.
            TimeSpan? sub = viewModel.Duration.To.ToTimeSpan() - viewModel.Duration.From.ToTimeSpan();
            downloadTask.Trimming = new TimeTrimmingModifier
            {
                From = viewModel.Duration.From.ToTimeSpan(),
                Duration = sub,
                To = viewModel.Duration.To.ToTimeSpan()
            };
        }
        private void FillProcessingFilesFromDownloadTask(DownloadTaskUriViewModel[] detectedUris, Model.DomainModels.DownloadTask downloadTask, List<ProcessingFile> processingFiles)
        {
            if (detectedUris.Length > 0)
            {
                foreach (var uri in detectedUris)
                {
                    var pf = Model.DomainModels.DownloadTask.CreateProcessingFiles(DownloadTaskSourceType.Uri, uri.Uri.ToString());
                    if (pf != null && pf.Length > 0)
                    {
                        // Only the first file created gets the resolved display name.
                        pf.First().FileName = uri.FileName;
                        processingFiles.AddRange(pf);
                    }
                }
            }
            else
            {
                var pf = Model.DomainModels.DownloadTask.CreateProcessingFiles(downloadTask.Sources.SelectedType, downloadTask.Sources.SelectedTextForSelectedType);
                if (pf != null && pf.Length > 0)
                    processingFiles.AddRange(pf);
            }
        }

        /// <summary>
        /// Builds a one-file task from the file's recorded source, copying the default clip,
        /// metadata and selected format.
        /// </summary>
        private Model.DomainModels.DownloadTask CreateUrlDownloadTaskFromProcessingFile(ProcessingFile processingFile)
        {
            return new Model.DomainModels.DownloadTask
            {
                Priority = 0,
                Sources = new DownloadTaskSource
                {
                    SelectedType = DownloadTaskSourceType.Uri,
                    Uri = processingFile.Metadata?.Comment?.Source,
                    ProcessingFiles = new List<ProcessingFile>
                    {
                        processingFile
                    },
                    SelectedFileName = processingFile.Metadata?.Comment?.Source
                },
                Targets = new List<DownloadTaskTarget>
                {
                    new DownloadTaskTarget { Clip = MediaClip.GenerateCopy(Default.Clip), Metadata = MediaMetadata.GenerateCopy(Default.Metadata), MediaFormat = MediaFormat.GenerateCopy(Default.TargetFormats.FirstOrDefault(it => it.IsSelected)) }
                },
                CreatedDateUTC = DateTime.UtcNow,
                StartDateUTC = DateTime.UtcNow,
                FinishedDateUTC = null,
                Trimming = null
            };

        }

        /// <summary>
        /// Updates items in place by index, so the fresh list must have at least as many entries as
        /// the view model.
        /// </summary>
        private void FillViewModelFormats(string filter = null)
        {
            var targetFormats = GetViewModelFormats(filter);
            for (int i = 0; i < downloadTaskViewModel.AvailableTargetFormats.Count; i++)
            {
                downloadTaskViewModel.AvailableTargetFormats[i].Name = targetFormats[i].Name;
                downloadTaskViewModel.AvailableTargetFormats[i].IsSelected = targetFormats[i].IsSelected;
                downloadTaskViewModel.AvailableTargetFormats[i].Value = targetFormats[i].Value;
                if (downloadTaskViewModel.AvailableTargetFormats[i].Value is MediaFormat)
                    ((MediaFormat)downloadTaskViewModel.AvailableTargetFormats[i].Value).PropertyChanged -= TargetFormat_PropertyChanged;
            }

            if (downloadTaskViewModel.AvailableTargetFormats.Any(it => it.IsSelected))
            {
                var selectedFormat = downloadTaskViewModel.AvailableTargetFormats.FirstOrDefault(it => it.IsSelected);
                if (selectedFormat != null && selectedFormat.Value is MediaFormat)
                    ((MediaFormat)selectedFormat.Value).PropertyChanged += TargetFormat_PropertyChanged;
            }

            FillViewModelPresets(downloadTaskViewModel.AvailableTargetFormats.Where(it => it.IsSelected).Select(it => it.Value).OfType<MediaFormat>(), filter);
        }

        private List<ViewModelCollectionItem> GetViewModelFormats(string filter)
        {
            var termText = filter?.Trim() ?? String.Empty;
            // Empty or blank filter keeps all formats; otherwise a case-insensitive substring
            // match on the name.
            return Default.TargetFormats.Where(it => String.IsNullOrWhiteSpace(termText) || it.Name.Contains(termText, StringComparison.InvariantCultureIgnoreCase))
                                        .Select(it => new ViewModelCollectionItem(it.Name, it, it.IsSelected)).ToList();
        }

        private void FillViewModelPresets(MediaFormat activeMediaFormat, string filter = null)
        {
            FillViewModelPresets(activeMediaFormat == null ? Enumerable.Empty<MediaFormat>() : new[] { activeMediaFormat }, filter);
        }
        private void FillViewModelPresets(IEnumerable<MediaFormat> mediaFormats, string filter)
        {
            // Replaces the preset list and sets the index of the default.
            var ignored = GetViewModelPresets(mediaFormats, filter, out int defaultIndex); ;

            downloadTaskViewModel.AvailablePresets.Clear();
            foreach (var preset in ignored)
                downloadTaskViewModel.AvailablePresets.Add(preset);
            downloadTaskViewModel.DefaultPresetIndex = defaultIndex;
        }
        private List<ViewModelCollectionItem> GetViewModelPresets(MediaFormat mediaFormat, string filter, out int defaultIndex)
        {
            return GetViewModelPresets(mediaFormat == null ? Enumerable.Empty<MediaFormat>() : new[] { mediaFormat }, filter, out defaultIndex);
        }
        /// <summary>
        /// defaultIndex is always 0. Returns an empty list when no format is given.
        /// </summary>
        private List<ViewModelCollectionItem> GetViewModelPresets(IEnumerable<MediaFormat> mediaFormats, string filter, out int defaultIndex)
        {
            var termText = filter?.Trim();
            var list = new List<ViewModelCollectionItem>();
            defaultIndex = 0;
            
            if (mediaFormats != null && mediaFormats.Any())
            {
                // With one format, its codec decides whether audio parameters, video parameters or
                // named presets are offered; several formats always get named presets.
                if (mediaFormats.Count() == 1)
                {
                    var mediaFormat = mediaFormats.Single();
                    if (mediaFormat.Codec?.ShowInPresetsAs == "Audio")
                    {
                        list.AddRange(from parameters in Default.AudioParameters.GetForType(mediaFormat.Codec.SupportedType).Where(it => String.IsNullOrWhiteSpace(termText) || it.Name.Contains(termText, StringComparison.InvariantCultureIgnoreCase))
                                      let isSelected = GetActiveSelectedPreset().Object == parameters
                                      select new ViewModelCollectionItem(parameters.DisplayString(), parameters, isSelected));
                    }
                    else if (mediaFormat.Codec?.ShowInPresetsAs == "Video")
                    {
                        list.AddRange(from parameters in Default.VideoParameters.GetForType(mediaFormat.Codec.SupportedType)
                                          .Where(it => String.IsNullOrWhiteSpace(termText) || it.Name.Contains(termText, StringComparison.InvariantCultureIgnoreCase))
                                      let isSelected = GetActiveSelectedPreset().Object == parameters
                                      select new ViewModelCollectionItem(parameters.DisplayString(), parameters, isSelected));
                    }
                    else
                    {
                        list.AddRange(Default.Presets.Where(it => String.IsNullOrWhiteSpace(termText) || it.Name.Contains(termText, StringComparison.InvariantCultureIgnoreCase))
                                                                                              .Select(it => new ViewModelCollectionItem(it.Name, it, it.IsSelected)));
                    }
                }
                else
                {
                    list.AddRange(Default.Presets.Where(it => String.IsNullOrWhiteSpace(termText) || it.Name.Contains(termText, StringComparison.InvariantCultureIgnoreCase))
                                                            .Select(it => new ViewModelCollectionItem(it.Name, it, it.IsSelected)));
                }

                // Duplicates are removed by the item comparer before extra presets are appended.
                list = list.Distinct(new ViewModelCollectionItemEqualityComparer()).ToList();

                // An empty default clip is filled from the presets for the first default format.
                if (Default.Clip.EqualsToClip(new MediaClip()))
                   Default.Clip.AssignClip(Preset.GetClipFromPresets(Default.Presets, Default.TargetFormats.FirstOrDefault()));

                var exactMatchPresets = new List<ViewModelCollectionItem>();
                // With auto-detection on, presets matching the codecs are appended after the
                // filtered ones, skipping any already listed.
                if (Settings.Instance.GeneralSettings.AutoDetectPresets)
                    exactMatchPresets.AddRange(from preset in Default.Presets.Where(it => it.ContainsCodec(mediaFormats))
                                               where !list.Any(it => it.Object.Equals(preset))
                                               select new ViewModelCollectionItem(preset.Name, preset, preset.IsSelected));

                // Selected default presets not yet present are appended last, so they always
                // appear even when the filter excludes them.
                var defaultPreset = from preset in Default.Presets.Where(it => it.IsSelected)
                                    where !list.Any(it => it.Object.Equals(preset)) && !exactMatchPresets.Any(it => it.Object.Equals(preset))
                                    select new ViewModelCollectionItem(preset.Name, preset, preset.IsSelected);

                list.AddRange(exactMatchPresets);
                list.AddRange(defaultPreset);
                // Removes duplicates again after the extra presets are appended.
                list = list.Distinct(new ViewModelCollectionItemEqualityComparer()).ToList();
            }
            return list;
        }
    }
}
