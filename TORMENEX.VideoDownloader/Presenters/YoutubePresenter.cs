using Ninject;
using TORMENEX.Common;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.Commands;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.Commands.Youtube;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Settings;
using TORMENEX.VideoDownloader.ViewModels.Youtube;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading.Tasks;

namespace TORMENEX.VideoDownloader.Presenters
{
    public class YoutubePresenter : BasePresenter
    {
        private YoutubeViewModel youtubeViewModel = null;

        /// <summary>
        /// The media info of the links typed so far, by their text.
        /// </summary>
        private readonly Dictionary<string, MediaInfoForDownloading> mediaInfoForDownloadingCollection = new Dictionary<string, MediaInfoForDownloading>();

        public YoutubePresenter(BusinessLogic businessLogic, IViewsFactory viewsFactory)
            : base(businessLogic, viewsFactory)
        {
        }

        /// <summary>
        /// Fills the view model's commands (it searches, pages and clears itself), those of each
        /// result it lists, and the format lists of a typed link's download; listens to the search
        /// text for a typed link.
        /// </summary>
        public void Init()
        {
            youtubeViewModel = kernel.Get<YoutubeViewModel>();

            youtubeViewModel.YoutubeDownloadCommand = new YoutubeDownloadCommand();
            youtubeViewModel.YoutubeDoubleClickCommand = new DelegateCommand(DoubleClick, null);
            youtubeViewModel.Watches.CollectionChanged += Watches_CollectionChanged;

            var mediaFormats = settingsModule.MediaFormatsAndPresets.GetAllFormats().ToList();
            FillFormats(youtubeViewModel.MediaInfoSourceHelperForDownloading.AudioFormatCollection, mediaFormats.Where(f => f.VideoFormatCodecIDs.IDs.Count == 0));
            FillFormats(youtubeViewModel.MediaInfoSourceHelperForDownloading.VideoFormatCollection, mediaFormats.Where(f => f.VideoFormatCodecIDs.IDs.Count > 0));

            // One subscription, made at the start, so the first link's formats are chosen too.
            youtubeViewModel.ActiveWatchHint.PropertyChanged += ActiveEntityPropertyTextOrSelectedItemChanged;
            youtubeViewModel.MediaInfoSourceHelperForDownloading.PropertyChanged += ActiveEntityPropertySelectedItemChanged;
        }

        /// <summary>
        /// The search screen over the view model, for the main window's tab.
        /// </summary>
        public IView CreateView()
        {
            return CreateView("Youtube", youtubeViewModel);
        }

        /// <summary>
        /// Each result gets the commands of its own buttons: choose its folder, download it,
        /// preview it in the site's player.
        /// </summary>
        private void Watches_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var watchViewModel in (e.NewItems ?? new object[0]).OfType<YoutubeWatchViewModel>())
            {
                watchViewModel.YoutubeBrowseCommand = new YoutubeBrowseCommand { WatchViewModel = watchViewModel };
                watchViewModel.YoutubeDownloadCommand = new YoutubeDownloadCommand { WatchViewModel = watchViewModel };
                var watch = (YoutubeWatch)watchViewModel.Value;
                watchViewModel.YoutubePreviewCommand = new DelegateCommand(() => businessLogic.YoutubeModule.Preview(watch), null);
            }
        }

        /// <summary>
        /// Does with the selected result what the settings name: opens its page in the browser,
        /// downloads it, or plays it in the site's player (its preview).
        /// </summary>
        private void DoubleClick()
        {
            var settings = settingsModule.Settings;

            if (settings.DoubleClickSearchDownloadVideo)
            {
                youtubeViewModel.YoutubeDownloadCommand.Execute(null);
                return;
            }

            foreach (var watchViewModel in youtubeViewModel.SelectedWatches(null, null))
            {
                var watch = (YoutubeWatch)watchViewModel.Value;
                if (settings.DoubleClickSearchResultOpenOriginalWebPage)
                    businessLogic.YoutubeModule.Browse(watch);
                else
                    businessLogic.YoutubeModule.Preview(watch);
            }
        }

        public void LoadUserSettings()
        {

        }
        public void SaveUserSettings()
        {

        }

        #region Entity of youtubeViewModel active property callbacks
        /// <summary>
        /// Reacts only to Text changes, and only when the text is a link. Info already cached
        /// under the text is reused; otherwise it is extracted.
        /// </summary>
        private void ActiveEntityPropertyTextOrSelectedItemChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Text")
            {
                var searchTextControlViewModel = (YoutubeSearchTextViewModel)sender;
                string normalizedText;

                if (String.IsNullOrEmpty(searchTextControlViewModel.Text) == false && IsLink(businessLogic.YoutubeModule.DetectDownloadTaskSourceForText(searchTextControlViewModel.Text, out normalizedText)))
                {
                    if (mediaInfoForDownloadingCollection.ContainsKey(searchTextControlViewModel.Text))
                    {
                        youtubeViewModel.MediaInfoSourceHelperForDownloading.Update(mediaInfoForDownloadingCollection[searchTextControlViewModel.Text]);
                        youtubeViewModel.ActiveMediaInfo = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo;

                        // The media type enum is stored through GetHashCode, which for an enum
                        // gives its underlying integer value.
                        youtubeViewModel.MediaInfoSourceHelperForDownloading.MediaTypeForDownloadingCode = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.MediaType.GetHashCode();

                        return;
                    }


                    youtubeViewModel.IsMediaInfoSourceExtracting = true;
                    youtubeViewModel.MediaInfoSourceHelperForDownloading.IsMediaInfoSourceExtracted = false;

                    #region Async
                    var mediaInfoForDownloading = youtubeViewModel.MediaInfoSourceHelperForDownloading;
                    var text = searchTextControlViewModel.Text;

                    Task extractingTask = null;
                    // The extraction runs off the caller's thread; its result goes to the view
                    // model on the caller's thread where that has a context, as the screen's has.
                    var callerScheduler = System.Threading.SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default;
                    extractingTask = Task.Factory.StartNew(() =>
                    {
                        var mediaInfo = ExtractMediaInfo(text);

                        mediaInfoForDownloading.Update(mediaInfo);
                        mediaInfoForDownloading.IsMediaInfoSourceExtracted = true;
                    },
                     System.Threading.CancellationToken.None,
                     TaskCreationOptions.None,
                     TaskScheduler.Default
                    ).ContinueWith((t) =>
                    {
                        youtubeViewModel.IsMediaInfoSourceExtracting = false;
                        youtubeViewModel.ActiveMediaInfo = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo;
                        if (t.Exception == null)
                        {
                            mediaInfoForDownloadingCollection[text] = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo;

                            youtubeViewModel.MediaInfoSourceHelperForDownloading.MediaTypeForDownloadingCode = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.MediaType.GetHashCode();


                            youtubeViewModel.ActiveMediaInfo = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo;
                            return;
                        }
                        Log.Error(t.Exception.InnerException);
                    }, callerScheduler
                    );
                    #endregion
                }
                return;
            }
        }
        /// <summary>
        /// Does nothing while both format lists are empty. Otherwise it refills only the list that
        /// matches the chosen media type and selects that type's target format.
        /// </summary>
        private void ActiveEntityPropertySelectedItemChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "MediaTypeForDownloadingCode")
            {
                if (youtubeViewModel.MediaInfoSourceHelperForDownloading.AudioFormatCollection.Count==0 &&
                    youtubeViewModel.MediaInfoSourceHelperForDownloading.VideoFormatCollection.Count==0)
                {
                    return;
                }

                var mediaTypeForDownloading = ((MediaType)((MediaInfoSourceHelperForDownloading)sender).MediaTypeForDownloadingCode);
                if (mediaTypeForDownloading == MediaType.Audio)
                {
                    FillFormats(youtubeViewModel.MediaInfoSourceHelperForDownloading.AudioFormatCollection, youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.AudioFormats);
                    youtubeViewModel.MediaInfoSourceHelperForDownloading.SelectedAudioFormat = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.TargetAudioFormat;
                    return;
                }
                if (mediaTypeForDownloading == MediaType.Video)
                {
                    FillFormats(youtubeViewModel.MediaInfoSourceHelperForDownloading.VideoFormatCollection, youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.VideoFormats);
                    youtubeViewModel.MediaInfoSourceHelperForDownloading.SelectedVideoFormat = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.TargetVideoFormat;
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// A text that the module reads as a link of something to download.
        /// </summary>
        public static bool IsLink(DownloadTaskSource source)
        {
            return source.SourceType != DownloadTaskSourceType.YTBSearchPhrase && source.SourceType != DownloadTaskSourceType.Unknown;
        }

        /// <summary>
        /// The link as the module reads it, and the settings' formats to download it to: the audio
        /// ones (those without a video codec) and the video ones, each with its first active one
        /// as the target. A link to a file of an audio format's extension is audio, any other
        /// video.
        /// </summary>
        private MediaInfoForDownloading ExtractMediaInfo(string text)
        {
            string normalizedText;
            var source = businessLogic.YoutubeModule.DetectDownloadTaskSourceForText(text, out normalizedText);
            var mediaFormats = settingsModule.MediaFormatsAndPresets.GetAllFormats().ToList();
            var audioFormats = mediaFormats.Where(f => f.VideoFormatCodecIDs.IDs.Count == 0).ToList();
            var videoFormats = mediaFormats.Where(f => f.VideoFormatCodecIDs.IDs.Count > 0).ToList();

            return new MediaInfoForDownloading
            {
                Name = normalizedText,
                Source = source,
                MediaType = audioFormats.Any(f => normalizedText.EndsWith(f.Extension, StringComparison.OrdinalIgnoreCase)) ? MediaType.Audio : MediaType.Video,
                AudioFormats = audioFormats,
                VideoFormats = videoFormats,
                TargetAudioFormat = audioFormats.Where(f => f.IsActive).Select(f => f.ID).FirstOrDefault(),
                TargetVideoFormat = videoFormats.Where(f => f.IsActive).Select(f => f.ID).FirstOrDefault()
            };
        }

        private static void FillFormats(ViewModelCollection formatCollection, IEnumerable<TORMENEX.Model.Media.DomainModels.SettingsParts.MediaFormat> mediaFormats)
        {
            formatCollection.Clear();
            foreach (var mediaFormat in mediaFormats)
            {
                formatCollection.Add(new ViewModelCollectionItem { Value = mediaFormat.ID, Description = mediaFormat.Description });
            }
        }
    }
}
