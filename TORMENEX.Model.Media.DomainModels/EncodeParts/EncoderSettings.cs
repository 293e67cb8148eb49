/*
 * Encoding settings that extend a media preset with the format, file extension and preset they
 * were based on. CopyFromSource takes the settings from another EncoderSettings, while
 * AssignToMediaPreset and CreateNewMediaPresetAndUseBasedOnPresetID go the other way and write
 * these settings into a plain MediaPreset.
 */
using TORMENEX.Model.Media.DomainModels.SettingsParts;

namespace TORMENEX.Model.Media.DomainModels.EncodeParts
{
	public class EncoderSettings : TORMENEX.Model.Media.DomainModels.SettingsParts.MediaPreset
	{
		public string BasedOnFormatID { get; set; }
		public string BasedOnFormatFileExtension { get; set; }
		public string BasedOnPresetID { get; set; }

		/// <summary>
		/// Copies the three BasedOn values plus name, description and every audio and video option;
		/// ID, IsDefault, Index and GeneratedDataForEncoder keep their current values.
		/// </summary>
		public void CopyFromSource(EncoderSettings source)
		{
			this.BasedOnFormatID = source.BasedOnFormatID;
			this.BasedOnFormatFileExtension = source.BasedOnFormatFileExtension;
			this.BasedOnPresetID = source.BasedOnPresetID;
			this.Name = source.Name;
			this.Description = source.Description;
			this.IsEnabledAudioSettings = source.IsEnabledAudioSettings;
			this.AudioBitRateID = source.AudioBitRateID;
			this.AudioChannelID = source.AudioChannelID;
			this.AudioFormatCodecID = source.AudioFormatCodecID;
			this.AudioSampleRateID = source.AudioSampleRateID;
			this.AudioUseSameAudioQualityAsSource = source.AudioUseSameAudioQualityAsSource;
			this.IsEnabledVideoSettings = source.IsEnabledVideoSettings;
			this.UseForWeb = source.UseForWeb;
			this.VideoBitRateID = source.VideoBitRateID;
			this.VideoFormatCodecID = source.VideoFormatCodecID;
			this.VideoFrameRateID = source.VideoFrameRateID;
			this.VideoPresetFileID = source.VideoPresetFileID;
			this.VideoUseSameVideoQualityAsSource = source.VideoUseSameVideoQualityAsSource;
			this.VideoWidthHeightID = source.VideoWidthHeightID;
		}

		public TORMENEX.Model.Media.DomainModels.SettingsParts.MediaPreset CreateNewMediaPresetAndUseBasedOnPresetID()
		{
			// Without a BasedOnPresetID there is no preset to rebuild, so null is returned.
			if (this.BasedOnPresetID == null)
				return null;

			// The new preset reuses the source preset's ID, and its Index starts at -1 from the
			// MediaPreset constructor.
			var result = new TORMENEX.Model.Media.DomainModels.SettingsParts.MediaPreset(this.BasedOnPresetID);
			AssignToMediaPreset(result);
			return result;
		}

		/// <summary>
		/// Writes name, description and the audio and video options onto the given preset; its ID,
		/// IsDefault and Index are not touched.
		/// </summary>
		public void AssignToMediaPreset(TORMENEX.Model.Media.DomainModels.SettingsParts.MediaPreset mediaPreset)
		{
			// Prefixes the name with an asterisk: "Web" becomes "* Web", while "*Web" is kept as
			// is, so repeated assignments do not stack asterisks.
			mediaPreset.Name = this.Name.StartsWith("*") ? this.Name : "* " + this.Name;
			mediaPreset.Description = this.Description;
			mediaPreset.IsEnabledAudioSettings = this.IsEnabledAudioSettings;
			mediaPreset.AudioBitRateID = this.AudioBitRateID;
			mediaPreset.AudioChannelID = this.AudioChannelID;
			mediaPreset.AudioFormatCodecID = this.AudioFormatCodecID;
			mediaPreset.AudioSampleRateID = this.AudioSampleRateID;
			mediaPreset.AudioUseSameAudioQualityAsSource = this.AudioUseSameAudioQualityAsSource;
			mediaPreset.IsEnabledVideoSettings = this.IsEnabledVideoSettings;
			mediaPreset.UseForWeb = this.UseForWeb;
			mediaPreset.VideoBitRateID = this.VideoBitRateID;
			mediaPreset.VideoFormatCodecID = this.VideoFormatCodecID;
			mediaPreset.VideoFrameRateID = this.VideoFrameRateID;
			mediaPreset.VideoPresetFileID = this.VideoPresetFileID;
			mediaPreset.VideoUseSameVideoQualityAsSource = this.VideoUseSameVideoQualityAsSource;
			mediaPreset.VideoWidthHeightID = this.VideoWidthHeightID;
		}
	}
}
