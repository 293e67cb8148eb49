using System;
using System.Diagnostics;
using System.IO;
using TORMENEX.Common.Json;
using TORMENEX.Media.Model;
using TORMENEX.Model.Media.Abstract;
using TORMENEX.Model.Media.DomainModels.SettingsParts;

namespace TORMENEX.Media
{
	/// <summary>
	/// Loads the built-in catalogue of formats and presets (MediaPresets.json, embedded here) and
	/// applies the user's changes, which are kept as a MediaOverride in a JSON file in the user's
	/// program data folder.
	/// </summary>
	public class MediaPresetsLoader : IMediaPresetsLoader
	{
		private const string predefinedResourceName = "MediaPresets.json";
		private const string overrideFileName = "mediapresets.json";

		private readonly string overrideFile;

		public MediaPresetsLoader()
		{
			// The same folder as the program's database: <local application data>/<company>/<product>.
			var assemblyInfo = FileVersionInfo.GetVersionInfo(typeof(MediaPresetsLoader).Assembly.Location);
			overrideFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), assemblyInfo.CompanyName, assemblyInfo.ProductName, overrideFileName);
		}

		/// <summary>
		/// The built-in catalogue, with the user's changes unless loadPredefinedOnly is set. Each
		/// call returns a new tree.
		/// </summary>
		public MediaFormatsAndPresets Load(bool loadPredefinedOnly = false)
		{
			MediaFormatsAndPresets formatsAndPresets;
			using (var reader = new StreamReader(typeof(MediaPresetsLoader).Assembly.GetManifestResourceStream(predefinedResourceName)))
				formatsAndPresets = JsonSerializator.Deserialize<MediaFormatsAndPresets>(reader.ReadToEnd());

			if (!loadPredefinedOnly && File.Exists(overrideFile))
				ApplyOverride(formatsAndPresets, JsonSerializator.Deserialize<MediaOverride>(File.ReadAllText(overrideFile)));

			return formatsAndPresets;
		}

		/// <summary>
		/// Writes the user's side of the catalogue: the custom presets, the inactive formats, the
		/// index of each built-in preset and the set of default presets.
		/// </summary>
		public void Save(MediaFormatsAndPresets formatsAndPresets)
		{
			var mediaOverride = new MediaOverride();
			foreach (var category in formatsAndPresets.MediaFormatCategories.Items)
			{
				foreach (var format in category.Formats.Items)
				{
					if (!format.IsActive)
						mediaOverride.InactiveFormats[format.ID] = true;

					foreach (var preset in format.Presets.Items)
					{
						if (preset.IsCustomPreset)
							mediaOverride.CustomMediaPresets.Add(new CustomMediaPreset { CategoryID = category.ID, FormatID = format.ID, Preset = preset });
						else
							mediaOverride.PresetsIndexes[preset.ID] = preset.Index;

						if (preset.IsDefault)
							mediaOverride.DefaultPresets[preset.ID] = true;
					}
				}
			}

			Directory.CreateDirectory(Path.GetDirectoryName(overrideFile));
			File.WriteAllText(overrideFile, JsonSerializator.Serialize(mediaOverride));
		}

		private static void ApplyOverride(MediaFormatsAndPresets formatsAndPresets, MediaOverride mediaOverride)
		{
			foreach (var customPreset in mediaOverride.CustomMediaPresets)
			{
				var category = formatsAndPresets.MediaFormatCategories.FindByID(customPreset.CategoryID);
				var format = category != null ? category.Formats.FindByID(customPreset.FormatID) : null;
				if (format != null)
					format.Presets.Items.Add(customPreset.Preset);
			}

			foreach (var format in formatsAndPresets.GetAllFormats())
			{
				format.IsActive = !mediaOverride.InactiveFormats.ContainsKey(format.ID);

				foreach (var preset in format.Presets.Items)
				{
					if (mediaOverride.PresetsIndexes.ContainsKey(preset.ID))
						preset.Index = mediaOverride.PresetsIndexes[preset.ID];
					preset.IsDefault = mediaOverride.DefaultPresets.ContainsKey(preset.ID);
				}
			}
		}
	}
}
