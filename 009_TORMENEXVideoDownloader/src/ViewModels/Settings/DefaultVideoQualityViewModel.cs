using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.Common.Models.Entertainment.PTVMedia.EncodingConverting.Settings;

namespace TORMENEX.VideoDownloader.ViewModels.Settings {
	/// <summary>
	/// Selectable entry for a default video quality choice.
	/// </summary>
	public class DefaultVideoQualityViewModel : ViewModelCollectionItem {
	}
}
