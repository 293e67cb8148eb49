using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.Common.Models.Downloader;

namespace TORMENEX.VideoDownloader.ViewModels.Youtube {
	/// <summary>
	/// Selectable entry representing an online channel.
	/// </summary>
	public class YoutubeChannelViewModel : ViewModelCollectionItem {
	}
}
