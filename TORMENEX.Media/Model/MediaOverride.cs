using System.Collections.Generic;

namespace TORMENEX.Media.Model
{
	/// <summary>
	/// Represetns properties which can be override in the JSON managers configuration file
	/// </summary>
	internal class MediaOverride
	{
		/// <summary>
		/// List of custom media presets
		/// </summary>
		public List<CustomMediaPreset> CustomMediaPresets { get; set; }
		/// <summary>
		/// Dictionary of default media presets
		/// </summary>
		public Dictionary<string, int> PresetsIndexes { get; set; }
		/// <summary>
		/// List of inactive media formats
		/// </summary>
		public Dictionary<string, object> InactiveFormats { get; set; }
		/// <summary>
		/// List of default media presets included
		/// </summary>
		public Dictionary<string, object> DefaultPresets { get; set; }

		/// <summary>
		/// Initializes a new instance of the MediaOverride class.
		/// </summary>
		public MediaOverride()
		{
			// All collections start empty, never null, so code reading a deserialized override can
			// enumerate them even when the JSON omits a section.
			CustomMediaPresets = new List<CustomMediaPreset>();
			PresetsIndexes = new Dictionary<string, int>();
			InactiveFormats = new Dictionary<string, object>();
			DefaultPresets = new Dictionary<string, object>();
		}
	}
}
