/*
 * Stored set of audio and video encoding choices, each option referenced by ID, with flags for
 * default, web use and keeping source quality.
 */
using TORMENEX.Common;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class MediaPreset : BaseDomainModelCollectionItem
	{
		public bool IsDefault { get; set; }

		public string Name { get; set; }
		public int Index { get; set; }

		public bool IsEnabledVideoSettings { get; set; }
		public string VideoFormatCodecID { get; set; }
		public string VideoWidthHeightID { get; set; }
		public string VideoFrameRateID { get; set; }
		public string VideoBitRateID { get; set; }
		public string VideoPresetFileID { get; set; }
		public bool UseForWeb { get; set; }
		public bool VideoUseSameVideoQualityAsSource { get; set; }

		public bool IsEnabledAudioSettings { get; set; }
		public string AudioFormatCodecID { get; set; }
		public string AudioChannelID { get; set; }
		public string AudioSampleRateID { get; set; }
		public string AudioBitRateID { get; set; }
		public bool AudioUseSameAudioQualityAsSource { get; set; }

		/// <summary>
		/// Custom presets have a non-empty ID without an underscore: "a1b2" is custom, "mp4_hd" is
		/// not, and a null ID is not.
		/// </summary>
		public bool IsCustomPreset { get { return !string.IsNullOrEmpty(this.ID) && !this.ID.Contains("_"); } }
		public string GeneratedDataForEncoder { get; set; }

		public MediaPreset() : this(null) { }

		public MediaPreset(string id)
		{
			this.ID = id;
			// Index starts at -1 for every new preset, including ones built with no ID.
			this.Index = -1;
		}
	}
}
