using System.ComponentModel;
using System.Collections.Specialized;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.Common.ApplicationProperties;
using TORMENEX.VideoDownloader.Common.Models.Entertainment.PTVMedia.EncodingConverting.Settings;
using System.Diagnostics;

namespace TORMENEX.VideoDownloader.ViewModels.Settings {
	/// <summary>
	/// Tree node for a single media format carrying its presets.
	/// </summary>
	public class MediaFormatViewModel : ViewModelCollectionItem {

		#region IsPresetsCollectionInvalidated
		public bool IsPresetsCollectionInvalidated {
			get;
			set;
		}
		#endregion

		#region IsActive
		/// <summary>
		/// Auto-property, so setting it raises no property-changed notification of its own.
		/// </summary>
		public bool IsActive {
			get;
			set;
		}
		#endregion

		#region Collections
		private MediaPresetCollectionViewModel mPresets;
		public MediaPresetCollectionViewModel Presets {
			get { return mPresets; }
			private set { mPresets = value; }
		}
		#endregion

		#region Event Handlers
		private void Presets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
		}
		private void Presets_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Only IsActive changes are traced; the sender must be a MediaPresetViewModel or the
			// cast throws.
			if (e.PropertyName == "IsActive") {
				var viewModel = (MediaPresetViewModel)sender;
				Debug.WriteLine(viewModel.ToString() + ": " + viewModel.IsActive);
			}
		}
		#endregion
	}
}
