using System.Collections.Generic;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.VideoDownloader.Model.DomainModels.DownloadTaskParts;

namespace TORMENEX.VideoDownloader.ViewModels.Youtube
{
    public enum MediaType
    {
        Audio,
        Video
    }

    /// <summary>
    /// A link typed in the search box as the YouTube module reads it, the media it gives, and the
    /// formats it may be downloaded to, with the target of each media type.
    /// </summary>
    public class MediaInfoForDownloading
    {
        public string Name { get; set; }
        public DownloadTaskSource Source { get; set; }
        public MediaType MediaType { get; set; }
        public IEnumerable<MediaFormat> AudioFormats { get; set; }
        public IEnumerable<MediaFormat> VideoFormats { get; set; }
        public string TargetAudioFormat { get; set; }
        public string TargetVideoFormat { get; set; }
    }

    /// <summary>
    /// The typed link's media info, the media type chosen for its download, and the format lists
    /// with the format chosen in each (their items' values are the formats' IDs).
    /// </summary>
    public class MediaInfoSourceHelperForDownloading : ViewModel
    {
        private int mediaTypeForDownloadingCode;

        public MediaInfoForDownloading DownloadingMediaInfo { get; private set; }

        public bool IsMediaInfoSourceExtracted { get; set; }

        /// <summary>
        /// The MediaType's number; every assignment is announced.
        /// </summary>
        public int MediaTypeForDownloadingCode
        {
            get { return mediaTypeForDownloadingCode; }
            set { mediaTypeForDownloadingCode = value; OnPropertyChanged(); }
        }

        public ViewModelCollection AudioFormatCollection { get; private set; }
        public ViewModelCollection VideoFormatCollection { get; private set; }
        public string SelectedAudioFormat { get; set; }
        public string SelectedVideoFormat { get; set; }

        public MediaInfoSourceHelperForDownloading()
        {
            AudioFormatCollection = new ViewModelCollection();
            VideoFormatCollection = new ViewModelCollection();
        }

        public void Update(MediaInfoForDownloading mediaInfo)
        {
            DownloadingMediaInfo = mediaInfo;
        }
    }
}
