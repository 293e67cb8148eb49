/*
 * Holds one media format category for the settings view, with its description and an empty Formats
 * collection that is filled from outside. Children gives a flat copy of those format items for a
 * view that expects an IList.
 */
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.Media.DomainModels.SettingsParts;

namespace TORMENEX.VideoDownloader.ViewModels.Settings {
	public class MediaFormatCategoryViewModel : ViewModelCollectionItem {

		#region Collections
		private ViewModelCollection mFormats;
		public ViewModelCollection Formats {
			get { return mFormats; }
			private set { mFormats = value; }
		}
		#endregion

		public MediaFormatCategoryViewModel(MediaFormatCategory mediaFormatCategory) {
			Value = mediaFormatCategory;
			Description = mediaFormatCategory.Description;
			Formats = new ViewModelCollection();
		}

		#region Children
		/// <summary>
		/// Each read builds a new ViewModelCollection from the current Formats items. Adding to or
		/// removing from the returned list leaves Formats unchanged, but the items themselves are
		/// shared.
		/// </summary>
		public IList Children {
			get {
				var all = new ViewModelCollection();
				foreach (ViewModelCollectionItem child in this.Formats) {
					all.Add(child);
				}
				return all;
			}
		}
		#endregion

		#region Event Handlers
		private void Formats_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == "IsActive") {
				var viewModel = (MediaFormatViewModel)sender;
				Debug.WriteLine(viewModel.ToString() + ": " + viewModel.IsActive);
			}
		}
		#endregion
	}
}
