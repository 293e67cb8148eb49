/*
 * Pairs an update period with its description for a settings list.
 */
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.Media.DomainModels.SettingsParts;

namespace TORMENEX.VideoDownloader.ViewModels.Settings {
	public class UpdatePeriodViewModel : ViewModelCollectionItem {
		public UpdatePeriodViewModel(UpdatePeriod updatePeriod) {
			Value = updatePeriod;
			Description = updatePeriod.Description;
		}
	}
}
