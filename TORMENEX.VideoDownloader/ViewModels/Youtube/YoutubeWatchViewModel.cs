using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.Model.DomainModels.YoutubeParts;

namespace TORMENEX.VideoDownloader.ViewModels.Youtube {
	/// <summary>
	/// Entry for one watch page, carrying its metadata and the browse, download, play and preview
	/// commands.
	/// </summary>
	public class YoutubeWatchViewModel : ViewModelCollectionItem {

		/// <summary>
		/// The result's data; the watch itself is the Value.
		/// </summary>
		public YoutubeWatchViewModel(YoutubeWatch watch) {
			Value = watch;
			Description = watch.Description;
			mUrl = watch.Url;
			mUploadDate = watch.UploadDate;
			mViewsCount = watch.ViewsCount;
			mMemo = watch.Memo;
			mDuration = watch.Duration;
			if (watch.Channel != null)
				mChannel = (YoutubeChannelViewModel)YoutubeChannelViewModel.CreateNewCollectionItem(watch.Channel);
		}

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

		/// <summary>
		/// The image's bytes, which the view's image reads; it comes after the result is listed, so
		/// it is announced.
		/// </summary>
		private byte[] mScreenShot;
		public byte[] ScreenShot {
			get { return mScreenShot; }
			set { mScreenShot = value; RaisePropertyChanged("ScreenShot"); }
		}

		/// <summary>
		/// The folder chosen for the result's download; none gives the settings' default folder.
		/// </summary>
		public string Folder { get; set; }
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
