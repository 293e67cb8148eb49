using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.Common.ApplicationProperties;
using TORMENEX.VideoDownloader.Common.Models.Entertainment.PTVMedia.EncodingConverting.Settings;

namespace TORMENEX.VideoDownloader.ViewModels.Settings {
	/// <summary>
	/// Selectable entry in the list of update periods.
	/// </summary>
	public class UpdatePeriodViewModel : ViewModelCollectionItem {
	}
}
