/*
 * Wraps one media format for the settings view, copying its description and active flag at
 * construction. It starts with an empty presets collection that is filled from outside.
 */
using System.ComponentModel;
using System.Collections.Specialized;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using System.Diagnostics;

namespace TORMENEX.VideoDownloader.ViewModels.Settings {
	public class MediaFormatViewModel : ViewModelCollectionItem {

		#region IsPresetsCollectionInvalidated
		public bool IsPresetsCollectionInvalidated {
			get;
			set;
		}
		#endregion

		#region IsActive
		/// <summary>
		/// The value is copied once from the media format. As an auto-property it raises no change
		/// notification, so a view bound to it sees later changes only if it reads it again.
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

		public MediaFormatViewModel(MediaFormat mediaFormat) {
			Value = mediaFormat;
			Description = mediaFormat.Description;
			IsActive = mediaFormat.IsActive;
			Presets = new MediaPresetCollectionViewModel();
		}

		#region Event Handlers
		private void Presets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
		}
		#endregion
	}
}
