using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.Model.DomainModels.Common;

namespace TORMENEX.VideoDownloader.ViewModels.Settings {
	/// <summary>
	/// Selectable entry for a default video quality choice.
	/// </summary>
	public class DefaultVideoQualityViewModel : ViewModelCollectionItem {
		/// <summary>
		/// The quality's line count, as 720 for 720p.
		/// </summary>
		public int? Height { get { return (int?)(VideoQuality?)Value; } }

		public DefaultVideoQualityViewModel(VideoQuality quality) {
			Value = quality;
			Description = (int)quality + "p";
		}
	}
}
