/*
 * Models one media preset for the view: its name, flags that enable the video and audio groups,
 * and option items for codecs, size, frame rate, bit rates, channels, sample rate and preset file.
 * The option and Name setters raise PropertyChanged with the property's name, so bound controls
 * refresh. BuildDescription joins the enabled groups' shown options and set flags into
 * Description, separated by commas. A static helper strips a three-character prefix from an option
 * ID for display.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using TORMENEX.GUI.ViewModels;
using System.Windows;

namespace TORMENEX.VideoDownloader.ViewModels
{
	public class MediaPresetViewModel: ViewModelCollectionItem
	{
		public bool IsDefault { get; set; }

		/// <summary>
		/// True for the presets of the built-in catalogue.
		/// </summary>
		public bool IsItPredefinedPreset { get; set; }

		private string name;
		/// <summary>
		/// Raises PropertyChanged on every assignment, even when the value has not changed, because
		/// the setter does not compare values.
		/// </summary>
		public string Name { get { return name; } set { name = value; RaisePropertyChanged("Name"); } }

		public bool IsNameReadonly { get; set; }

		/// <summary>
		/// These two flags decide which groups BuildDescription reads. A disabled group adds
		/// nothing, even when its options are set.
		/// </summary>
		public bool IsEnabledVideoSettings { get; set; }

		public bool IsEnabledAudioSettings { get; set; }
		/// <summary>
		/// BuildDescription shows each option item through its ToString, so an item that is null,
		/// has empty text or reads "auto" in any case adds nothing.
		/// </summary>
		private ViewModelCollectionItem videoFormatCodec;
		public ViewModelCollectionItem VideoFormatCodec { get { return videoFormatCodec; } set { videoFormatCodec = value; RaisePropertyChanged("VideoFormatCodec"); } }

		private ViewModelCollectionItem videoWidthHeight;
		public ViewModelCollectionItem VideoWidthHeight { get { return videoWidthHeight; } set { videoWidthHeight = value; RaisePropertyChanged("VideoWidthHeight"); } }

		private ViewModelCollectionItem videoFrameRate;
		public ViewModelCollectionItem VideoFrameRate { get { return videoFrameRate; } set { videoFrameRate = value; RaisePropertyChanged("VideoFrameRate"); } }

		private ViewModelCollectionItem videoBitRate;
		public ViewModelCollectionItem VideoBitRate { get { return videoBitRate; } set { videoBitRate = value; RaisePropertyChanged("VideoBitRate"); } }

		private ViewModelCollectionItem videoPresetFile;
		public ViewModelCollectionItem VideoPresetFile { get { return videoPresetFile; } set { videoPresetFile = value; RaisePropertyChanged("VideoPresetFile"); } }

		/// <summary>
		/// Plain auto-properties that raise no PropertyChanged. Each one that is set makes
		/// BuildDescription add a fixed phrase.
		/// </summary>
		public bool VideoUseSameVideoQualityAsSource { get; set; }
		public bool UseForWeb { get; set; }

		private ViewModelCollectionItem audioFormatCodec;
		public ViewModelCollectionItem AudioFormatCodec { get { return audioFormatCodec; } set { audioFormatCodec = value; RaisePropertyChanged("AudioFormatCodec"); } }

		private ViewModelCollectionItem audioChannel;
		public ViewModelCollectionItem AudioChannel { get { return audioChannel; } set { audioChannel = value; RaisePropertyChanged("AudioChannel"); } }

		private ViewModelCollectionItem audioSampleRate;
		public ViewModelCollectionItem AudioSampleRate { get { return audioSampleRate; } set { audioSampleRate = value; RaisePropertyChanged("AudioSampleRate"); } }

		private ViewModelCollectionItem audioBitRate;
		public ViewModelCollectionItem AudioBitRate { get { return audioBitRate; } set { audioBitRate = value; RaisePropertyChanged("AudioBitRate"); } }

		public bool AudioUseSameAudioQualityAsSource { get; set; }

		/// <summary>
		/// Sets Description to the enabled settings, such as "H.264, 1280x720, 2500, AAC, Stereo".
		/// </summary>
		public void BuildDescription()
		{
			// The call order sets the text order: video options first, then the video flags, then
			// the audio options and flag. For example, codec "H.264", size "auto", a null frame
			// rate and bit rate "2500" with UseForWeb set give "H.264, 2500, for web".
			var builder = new StringBuilder();
			if (IsEnabledVideoSettings)
			{
				AppendWithCommaIfNotEmptyAndNotAuto(builder, VideoFormatCodec);
				AppendWithCommaIfNotEmptyAndNotAuto(builder, VideoWidthHeight);
				AppendWithCommaIfNotEmptyAndNotAuto(builder, VideoFrameRate);
				AppendWithCommaIfNotEmptyAndNotAuto(builder, VideoBitRate);
				AppendWithCommaIfNotEmptyAndNotAuto(builder, VideoPresetFile);
				AppendWithCommaIfTrue(builder, VideoUseSameVideoQualityAsSource, "source video quality");
				AppendWithCommaIfTrue(builder, UseForWeb, "for web");
			}
			if (IsEnabledAudioSettings)
			{
				AppendWithCommaIfNotEmptyAndNotAuto(builder, AudioFormatCodec);
				AppendWithCommaIfNotEmptyAndNotAuto(builder, AudioChannel);
				AppendWithCommaIfNotEmptyAndNotAuto(builder, AudioSampleRate);
				AppendWithCommaIfNotEmptyAndNotAuto(builder, AudioBitRate);
				AppendWithCommaIfTrue(builder, AudioUseSameAudioQualityAsSource, "source audio quality");
			}
			// Replaces Description on each call. When both groups are disabled or nothing
			// qualifies, it becomes an empty string, not null.
			Description = builder.ToString();
		}

		public MediaPresetViewModel() {
		}

		/// <summary>
		/// The ID is the preset's in the settings model.
		/// </summary>
		public MediaPresetViewModel(string id)
			: base(id) {
		}

		public override string ToString()
		{
			// Returns null until Name has been set.
			return Name;
		}

		/// <summary>
		/// The text shown for an option's ID: the ID without its kind, so "vwh1280x720" shows as
		/// "1280x720".
		/// </summary>
		public static string ConvertPresetFileModelDescriptionToViewModelDescription(object modelDescription)
		{
			// A null argument returns null, but text shorter than three characters makes Substring
			// throw ArgumentOutOfRangeException.
			return modelDescription == null ? null : modelDescription.ToString().Substring(3);
		}

		/// <summary>
		/// The two append helpers add their text, after a comma when the builder holds some already:
		/// the first when its flag is set, the second unless the value is empty or "auto".
		/// </summary>
		private void AppendWithCommaIfTrue(StringBuilder builder, bool value, string text)
		{
			// The comma goes only between items, because the first text appended to an empty
			// builder gets no leading separator.
			if (value)
				builder.Append(builder.Length > 0 ? ", " : "").Append(text);
		}

		private void AppendWithCommaIfNotEmptyAndNotAuto(StringBuilder builder, object value)
		{
			// A null value becomes null text, which the check below skips. The ignore-case
			// comparison also skips "Auto" and "AUTO".
			var text = value == null ? null : value.ToString();
			if (!String.IsNullOrEmpty(text) && !text.Equals("auto", StringComparison.OrdinalIgnoreCase))
				builder.Append(builder.Length > 0 ? ", " : "").Append(text);
		}

		/// <summary>
		/// IsAvailable and IsReady both return true unconditionally.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsAvailable()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsReady()
		{
			return true;
		}

		static MediaPresetViewModel()
		{
			// Runs once, before the first instance is created or any static member is used.
			A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut();
		}
	}
}
