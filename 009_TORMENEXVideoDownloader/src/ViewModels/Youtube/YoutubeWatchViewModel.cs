using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.Common.Models;
using TORMENEX.VideoDownloader.Common.Models.Downloader;

namespace TORMENEX.VideoDownloader.ViewModels.Youtube {
	/// <summary>
	/// Entry for one watch page, carrying its metadata and the browse, download, play and preview
	/// commands.
	/// </summary>
	public class YoutubeWatchViewModel : ViewModelCollectionItem {

		#region PublicProperties
		/// <summary>
		/// These setters store the value without raising property-changed, so bound views only see
		/// values present when binding happens.
		/// </summary>
		private string mUrl;
		public string Url {
			get { return mUrl; }
			set { mUrl = value; }
		}

		/// <summary>
		/// Kept as text, so it sorts and compares as a string rather than as a date.
		/// </summary>
		private string mUploadDate;
		public string UploadDate {
			get { return mUploadDate; }
			set { mUploadDate = value; }
		}

		private int mViewsCount;
		public int ViewsCount {
			get { return mViewsCount; }
			set { mViewsCount = value; }
		}

		private YoutubeChannelViewModel mChannel;
		public YoutubeChannelViewModel Channel {
			get { return mChannel; }
			set { mChannel = value; }
		}

		private string mMemo;
		public string Memo {
			get { return mMemo; }
			set { mMemo = value; }
		}

		private TimeSpan mDuration;
		public TimeSpan Duration {
			get { return mDuration; }
			set { mDuration = value; }
		}

		private BitmapImage mScreenShot;
		public BitmapImage ScreenShot {
			get { return mScreenShot; }
			set { mScreenShot = value; }
		}
		#endregion

		#region Commands
		/// <summary>
		/// Commands are assigned from outside; a null command leaves its bound control without an
		/// action.
		/// </summary>
		public ICommand YoutubeBrowseCommand { get; set; }
		public ICommand YoutubeDownloadCommand { get; set; }
		public ICommand YoutubePlayCommand { get; set; }
		public ICommand YoutubePreviewCommand { get; set; }
		#endregion
	}
}
