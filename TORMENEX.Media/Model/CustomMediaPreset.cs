using TORMENEX.Model.Media.DomainModels;
using TORMENEX.Model.Media.DomainModels.SettingsParts;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.Media.Model
{
	/// <summary>
	/// Represents an encoder setting, which can be saved inside MediaOverride object typed as JSON
	/// </summary>
	internal class CustomMediaPreset
	{
		/// <summary>
		/// Ties the saved preset to a category and format so it can be offered only for that
		/// format.
		/// </summary>
		public string CategoryID { get; set; }
		public string FormatID { get; set; }
		public MediaPreset Preset { get; set; }
	}
}
