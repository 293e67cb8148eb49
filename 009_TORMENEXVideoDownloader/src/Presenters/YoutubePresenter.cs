using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.Localizator;
using TORMENEX.VideoDownloader.Abstract;
using TORMENEX.VideoDownloader.BLL.Abstract;
using TORMENEX.VideoDownloader.Common.Commands;
using TORMENEX.VideoDownloader.Model.Enums;
using TORMENEX.VideoDownloader.ViewModels;
using TORMENEX.VideoDownloader.ViewModels.Settings;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using TORMENEX.Model.Media.DomainModels.YoutubeParts;
using TORMENEX.VideoDownloader.Helpers;
using System.Threading.Tasks;
using TORMENEX.GUI.Interfaces;
using TORMENEX.VideoDownloader.Common.Exceptions;
using TORMENEX.VideoDownloader.Common.Security;
using TORMENEX.VideoDownloader.ViewModels.YouTubeHelper;

namespace TORMENEX.VideoDownloader.Presenters
{
    public class YoutubePresenter : BasePresenter
    {
        private YoutubeViewModel youtubeViewModel = null;

        public void Init()
        {
            youtubeViewModel = serviceReceiver.GetService<YoutubeViewModel>();
        }

        public void LoadUserSettings()
        {

        }
        public void SaveUserSettings()
        {

        }

        #region Entity of youtubeViewModel active property callbacks
        /// <summary>
        /// Reacts only to Text changes, and only when both a combo item is selected and the text is
        /// non-empty. Info already cached under the selected name is reused; otherwise it is
        /// extracted.
        /// </summary>
        private void ActiveEntityPropertyTextOrSelectedItemChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Text")
            {
                var searchTextControlViewModel = (SearchTextControlViewModel)sender;

                if (String.IsNullOrEmpty(((SearchComboTextBoxControlViewModel)searchTextControlViewModel.ParentViewModel).SelectedItem) == false && String.IsNullOrEmpty(searchTextControlViewModel.Text) == false)
                {
                    if (PrepareMediaInfoForDownloading.GetInstance().mediaInfoForDownloadingCollection.ContainsKeyByConcreteNameProperty(((SearchComboTextBoxControlViewModel)((SearchTextControlViewModel)sender).ParentViewModel).SelectedItem))
                    {
                        youtubeViewModel.MediaInfoSourceHelperForDownloading.Update(PrepareMediaInfoForDownloading.GetInstance().mediaInfoForDownloadingCollection[((SearchComboTextBoxControlViewModel)((SearchTextControlViewModel)sender).ParentViewModel).SelectedItem]);
                        youtubeViewModel.ActiveMediaInfo = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo;

                        // The media type enum is stored through GetHashCode, which for an enum
                        // gives its underlying integer value.
                        youtubeViewModel.MediaInfoSourceHelperForDownloading.MediaTypeForDownloadingCode = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.MediaType.GetHashCode();

                        // The handler is added again on every cache hit and every successful
                        // extraction, so the same helper can collect duplicate subscriptions.
                        youtubeViewModel.MediaInfoSourceHelperForDownloading.PropertyChanged += ActiveEntityPropertySelectedItemChanged;
                        return;
                    }


                    youtubeViewModel.IsMediaInfoSourceExtracting = true;
                    youtubeViewModel.MediaInfoSourceHelper.IsMediaInfoSourceExtracted = false;

                    #region Async
                    var mediaInfoForDownloading = youtubeViewModel.MediaInfoSourceHelperForDownloading;

                    Task extractingTask = null;
                    // Scheduled on the current synchronization context, so the extraction runs on
                    // the UI thread and blocks it while it works.
                    extractingTask = Task.Factory.StartNew(() =>
                    {
                        var m = ExtractMediaInfo.GetInstance().Extract(searchTextControlViewModel.Text);

                        mediaInfoForDownloading.Update(m);
                        mediaInfoForDownloading.IsMediaInfoSourceExtracted = true;
                    },
                     System.Threading.CancellationToken.None,
                     TaskCreationOptions.None,
                     TaskScheduler.FromCurrentSynchronizationContext()
                    ).ContinueWith((t) =>
                    {
                        youtubeViewModel.IsMediaInfoSourceExtracting = false;
                        youtubeViewModel.ActiveMediaInfo = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo;
                        if (t.Exception == null)
                        {
                            ((SearchComboTextBoxControlViewModel)((SearchTextControlViewModel)sender).ParentViewModel).ComboBoxItems.Add(new PickItem<PrepareMediaInfoForDownloadingModel>(youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.Name, youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.Name));
                            PrepareMediaInfoForDownloading.GetInstance().mediaInfoForDownloadingCollection.Add(youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo);

                            youtubeViewModel.MediaInfoSourceHelperForDownloading.MediaTypeForDownloadingCode = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.MediaType.GetHashCode();


                            youtubeViewModel.MediaInfoSourceHelperForDownloading.PropertyChanged += ActiveEntityPropertySelectedItemChanged;

                            youtubeViewModel.ActiveMediaInfo = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo;
                            return;
                        }
                        // Assumes the inner exception is an AsyncMediaInfoExtractionException; any
                        // other type makes this cast throw.
                        AsyncExceptionHandler.GetInstance().HandleAsyncException((AsyncMediaInfoExtractionException)t.Exception.InnerException, extractingTask);
                    }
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
            if(e.PropertyName == "MediaTypeCode")
            {
                if (((MediaFormatViewModel)youtubeViewModel.MediaForDownloadingFormatViewModel.Content).AudioFormatCollection.Count==0 &&
                    ((MediaFormatViewModel)youtubeViewModel.MediaForDownloadingFormatViewModel.Content).VideoFormatCollection.Count==0)
                {
                    return;
                }

                var mediaTypeForDownloading = ((MediaType)((MediaInfoSourceHelperForDownloading)sender).MediaTypeForDownloadingCode);
                if (mediaTypeForDownloading == MediaType.Audio)
                {
                    ((MediaFormatViewModel)youtubeViewModel.MediaForDownloadingFormatViewModel.Content).AudioFormatCollection.Update(youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.AudioFormats);
                    ((MediaFormatViewModel)youtubeViewModel.MediaForDownloadingFormatViewModel.Content).SelectedAudioFormat = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.TargetAudioFormat;
                    return;
                }
                if (mediaTypeForDownloading == MediaType.Video)
                {
                    ((MediaFormatViewModel)youtubeViewModel.MediaForDownloadingFormatViewModel.Content).VideoFormatCollection.Update(youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.VideoFormats);
                    ((MediaFormatViewModel)youtubeViewModel.MediaForDownloadingFormatViewModel.Content).SelectedVideoFormat = youtubeViewModel.MediaInfoSourceHelperForDownloading.DownloadingMediaInfo.TargetVideoFormat;
                    return;
                }
            }
        }
        #endregion
    }
}
