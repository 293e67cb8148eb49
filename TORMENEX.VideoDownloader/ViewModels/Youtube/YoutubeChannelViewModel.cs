using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.VideoDownloader.ViewModels.Youtube {
	/// <summary>
	/// Selectable entry representing an online channel.
	/// </summary>
	public class YoutubeChannelViewModel : ViewModelCollectionItem {
		/// <summary>
		/// The channel's ID is the value that the channel search reads; its name is the text.
		/// </summary>
		public static ViewModelCollectionItem CreateNewCollectionItem(BaseDomainModelCollectionItem channel) {
			return new YoutubeChannelViewModel { Value = channel.ID, Description = channel.Description };
		}
	}
}
