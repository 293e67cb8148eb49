using System.Runtime.CompilerServices;
using System.Text;
using TORMENEX.VideoDownloader.Model.Media.Preset;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.Model.Media.Video;
using TORMENEX.VideoDownloader.Model.Media.Audio;
using System.Windows;

namespace TORMENEX.VideoDownloader.ViewModels
{
	public class MediaPresetViewModel: ViewModelCollectionItem
	{
		public bool IsDefault { get; set; }

		/// <summary>
		/// Get-only with no initializer, so it is always false.
		/// </summary>
		public bool IsItPredefinedPreset { get; }

		public string Name { get; set; }

		public bool IsNameReadonly { get; set; }

		public bool IsEnabledVideoSettings { get; set; }

		public bool IsEnabledAudioSettings { get; set; }
		/// <summary>
		/// Each setting is a selected collection item; the description helper skips values that are
		/// empty or auto.
		/// </summary>
		public ViewModelCollectionItem VideoFormatCodec { get; set; }

		public ViewModelCollectionItem VideoWidthHeight { get; set; }

		public ViewModelCollectionItem VideoFrameRate { get; set; }

		public ViewModelCollectionItem VideoBitRate { get; set; }

		public ViewModelCollectionItem VideoPresetFile { get; set; }

		/// <summary>
		/// When set, the source video quality is used in place of the separate video values.
		/// </summary>
		public bool VideoUseSameVideoQualityAsSource { get; set; }
		public bool UseForWeb { get; set; }

		public ViewModelCollectionItem AudioFormatCodec { get; set; }

		public ViewModelCollectionItem AudioChannel { get; set; }

		public ViewModelCollectionItem AudioSampleRate { get; set; }

		public ViewModelCollectionItem AudioBitRate { get; set; }

		/// <summary>
		/// When set, the source audio quality is used in place of the separate audio values.
		/// </summary>
		public bool AudioUseSameAudioQualityAsSource { get; set; }

		/// <summary>
		/// Has an empty body, so it never updates any text from the current settings.
		/// </summary>
		public void BuildDescription()
		{
		}

		/// <summary>
		/// Returns null, so list or binding displays of this item show nothing.
		/// </summary>
		public override string ToString()
		{
			return default(string);
		}

		/// <summary>
		/// Always returns null, whatever description is passed in.
		/// </summary>
		public static string ConvertPresetFileModelDescriptionToViewModelDescription(object modelDescription)
		{
			return default(string);
		}

		/// <summary>
		/// The two append helpers have empty bodies and leave the builder as it was.
		/// </summary>
		private void AppendWithCommaIfTrue(StringBuilder builder, bool value, string text)
		{
		}

		private void AppendWithCommaIfNotEmptyAndNotAuto(StringBuilder builder, object value)
		{
		}

		/// <summary>
		/// Both checks always return true.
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
			A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut();
		}
	}
}
