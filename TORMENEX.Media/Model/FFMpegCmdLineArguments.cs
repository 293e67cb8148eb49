using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using TORMENEX.Model.Media.DomainModels.SettingsParts;

namespace TORMENEX.Media.Model
{
	/// <summary>
	/// Provides FFMpeg methods which use FFMpeg Code Model. 
	/// </summary>
	public class FFMpegCmdLineArguments
	{
		/// <summary>
		/// One alternation per option, so each match fills exactly one named group; Parse therefore
		/// checks every group on every match. Values stop at the first space, except the preset
		/// file name, which must be in double quotes.
		/// </summary>
		private static readonly Regex regexCommandLineParser = new Regex(@"-f (?<format>[^ ]+)|(?<disableVideo>-vn)|-vcodec (?<videoCodec>[^ ]+)|-q:v (?<videoVBRScale>[\d.]+)|-vpre ""(?<presetFileName>[^""]+)""|-s (?<videoWidthHeight>[\dx]+)|-r (?<videoFrameRate>[\d./]+)|-b:v (?<videoBitRate>[\d.]+)|(?<disableAudio>-an)|-acodec (?<audioCodec>[^ ]+)|-q:a (?<audioVBRScale>[^ ]+)|-ac (?<audioChannels>[\d.]+)|-ar (?<audioSampleRate>[\d.]+)|-b:a (?<audioBitRate>[\d.]+)|(?<useForWeb>[-]movflags[ ][+]faststart)|(?<shouldOverwrite>-y)");

		// keep form: vwhWIDTHxHEIGHT
		private static readonly Regex widthHeightRegex = new Regex(@"vwh(?<width>[\d]+)x(?<height>[\d]+)");
		// keep form: vfrRATE
		private static readonly Regex videoFrameRateRegex = new Regex(@"vfr(?<rate>[\d.]+)");
		// keep form: vbrRATE
		private static readonly Regex videoBitRateRegex = new Regex(@"vbr(?<rate>[\d.]+)");
		// keep form: asrRATE
		private static readonly Regex audioSampleRateRegex = new Regex(@"asr(?<rate>[\d.]+)");
		// keep form: abrRATE
		private static readonly Regex audioBitRateRegex = new Regex(@"abr(?<rate>[\d.]+)");

		/// <summary>
		/// Lookup tables built once in the static constructor and shared by all instances; keys are
		/// preset IDs or extensions, values are the literal encoder tokens.
		/// </summary>
		internal static ModelIDArgumentValueCollection FileExtensions { get; private set; }
		internal static ModelIDArgumentValueCollection VideoFilePresets { get; private set; }
		internal static ModelIDArgumentValueCollection AudioCodecs { get; private set; }						
		internal static ModelIDArgumentValueCollection VideoCodecs { get; private set; }						
		internal static ModelIDArgumentValueCollection AudioChannels { get; private set; }

		#region Properties

		/// <summary>
		/// Gets or sets the "format"'s attribute cmd argument ("-f FORMAT")
		/// </summary>
		public string CmdFormat { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the video recording is disabled ("-vn")
		/// </summary>
		public bool CmdIsDisabledVideo { get; set; }

		/// <summary>
		/// Gets or sets the video codec cmd argument ("-vcodec CODEC")
		/// </summary>
		public string CmdVideoCodec { get; set; }

		/// <summary>
		/// Gets or sets the video quality ("-q:v N")
		/// </summary>
		public string CmdVideoVBRScale { get; set; }

		/// <summary>
		/// Gets or sets the video width cmd argument ("s WIDTHxHEIGHT")
		/// </summary>
		public string CmdVideoWidthHeight { get; set; }

		/// <summary>
		/// Gets or sets the video frame rate cmd argument ("-r RATE")
		/// </summary>
		public string CmdVideoFrameRate { get; set; }

		/// <summary>
		/// Gets or sets the argument video bitrate ("-b:v RATE")
		/// </summary>
		public string CmdVideoBitRate { get; set; }

		/// <summary>
		/// Gets or sets the preset filename ("-vpre FILENAME")
		/// FFMpeg opens the file with the given suffix which should contain a set of related options
		/// </summary>
		public string CmdVideoPresetFile { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the audio recording is disabled ("-an")
		/// </summary>
		public bool CmdIsDisabledAudio { get; set; }

		/// <summary>
		/// Gets or sets the audio codec cmd argument ("-acodec CODEC")
		/// </summary>
		public string CmdAudioCodec { get; set; }

		/// <summary>
		/// Gets or sets the audio quality ("-q:a N")
		/// </summary>
		public string CmdAudioVBRScale { get; set; }

		/// <summary>
		/// Gets and sets the audio channels("-ac NUMBER")
		/// </summary>
		public string CmdAudioChannels { get; set; }

		/// <summary>
		/// Gets or sets the audio sample rate cmd argument ("-ar RATE")
		/// </summary>
		public string CmdAudioSampleRate { get; set; }

		/// <summary>
		/// Gets or sets the audio bit rate cmd argument ("-b:a RATE")
		/// </summary>
		public string CmdAudioBitRate { get; set; }

		/// <summary>
		/// Gets or sets either the file should be set to use for web ("-movflags +faststart")
		/// </summary>
		public bool CmdUseForWeb { get; set; }

		/// <summary>
		/// Gets or sets either the file should be overwritten ("-y")
		/// </summary>
		public bool CmdShouldOverwrite { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes the <see cref="FFMpegCmdLineArguments"/> class.
		/// </summary>
		static FFMpegCmdLineArguments()
		{
			// The collections must exist before the Fill methods run, since each Fill clears and
			// then adds to its collection.
			FileExtensions = new ModelIDArgumentValueCollection();
			VideoFilePresets = new ModelIDArgumentValueCollection();
			AudioCodecs = new ModelIDArgumentValueCollection();
			VideoCodecs = new ModelIDArgumentValueCollection();
			AudioChannels = new ModelIDArgumentValueCollection();

			FillFileExtensions();
			FillFilePresets();
			FillAudioCodecs();
			FillVideoCodecs();
			FillAudioChannels();
		}

		#endregion

		#region CRUD methods

		/// <summary>
		/// Nulls all command line variables properties
		/// </summary>
		public void InitVariables()
		{
			CmdFormat = string.Empty;
			CmdIsDisabledVideo = false;
			CmdVideoCodec = string.Empty;
			CmdVideoVBRScale = string.Empty;
			CmdVideoWidthHeight = string.Empty;
			CmdVideoFrameRate = string.Empty;
			CmdVideoBitRate = string.Empty;
			CmdVideoPresetFile = string.Empty;
			CmdIsDisabledAudio = false;
			CmdAudioCodec = string.Empty;
			CmdAudioVBRScale = string.Empty;
			CmdAudioChannels = string.Empty;
			CmdAudioSampleRate = string.Empty;
			CmdAudioBitRate = string.Empty;
			CmdUseForWeb = false;
			CmdShouldOverwrite = false;
		}

		/// <summary>
		/// Parses the cmd line arguments string into variables
		/// </summary>
		/// <param name="cmdLine">The cmd line arguments</param>
		public void Parse(string cmdLine)
		{
			// Resets first so options absent from the new line do not keep values from an earlier
			// parse.
			InitVariables();

			if (string.IsNullOrEmpty(cmdLine))
			{
				return;
			}

			// When an option appears more than once, the last occurrence wins because later
			// matches overwrite earlier ones.
			foreach (Match match in regexCommandLineParser.Matches(cmdLine))
			{
				var tempFormat = match.Groups["format"].Value;
				if (!string.IsNullOrEmpty(tempFormat))
				{
					CmdFormat = tempFormat;
				}
				if (!string.IsNullOrEmpty(match.Groups["disableVideo"].Value))
				{
					CmdIsDisabledVideo = true;
				}
				var tempVideoCodec = match.Groups["videoCodec"].Value;
				if (!string.IsNullOrEmpty(tempVideoCodec))
				{
					CmdVideoCodec = tempVideoCodec;
				}
				var tempVideoVBRScale = match.Groups["videoVBRScale"].Value;
				if (!string.IsNullOrEmpty(tempVideoVBRScale))
				{
					CmdVideoVBRScale = tempVideoVBRScale;
				}
				var tempVideoWidthHeight = match.Groups["videoWidthHeight"].Value;
				if (!string.IsNullOrEmpty(tempVideoWidthHeight))
				{
					CmdVideoWidthHeight = tempVideoWidthHeight;
				}
				var tempVideoFrameRate = match.Groups["videoFrameRate"].Value;
				if (!string.IsNullOrEmpty(tempVideoFrameRate))
				{
					CmdVideoFrameRate = tempVideoFrameRate;
				}
				var tempVideoBitRate = match.Groups["videoBitRate"].Value;
				if (!string.IsNullOrEmpty(tempVideoBitRate))
				{
					CmdVideoBitRate = tempVideoBitRate;
				}
				var presetFileName = match.Groups["presetFileName"].Value;
				if (!string.IsNullOrEmpty(presetFileName))
				{
					CmdVideoPresetFile = presetFileName;
				}
				if (!string.IsNullOrEmpty(match.Groups["disableAudio"].Value))
				{
					CmdIsDisabledAudio = true;
				}
				var tempAudioCodec = match.Groups["audioCodec"].Value;
				if (!string.IsNullOrEmpty(tempAudioCodec))
				{
					CmdAudioCodec = tempAudioCodec;
				}
				var tempAudioVBRScale = match.Groups["audioVBRScale"].Value;
				if (!string.IsNullOrEmpty(tempAudioVBRScale))
				{
					CmdAudioVBRScale = tempAudioVBRScale;
				}
				var tempAudioChannels = match.Groups["audioChannels"].Value;
				if (!string.IsNullOrEmpty(tempAudioChannels))
				{
					CmdAudioChannels = tempAudioChannels;
				}
				var tempAudioSampleRate = match.Groups["audioSampleRate"].Value;
				if (!string.IsNullOrEmpty(tempAudioSampleRate))
				{
					CmdAudioSampleRate = tempAudioSampleRate;
				}
				var tempAudioBitRate = match.Groups["audioBitRate"].Value;
				if (!string.IsNullOrEmpty(tempAudioBitRate))
				{
					CmdAudioBitRate = tempAudioBitRate;
				}
				if (!string.IsNullOrEmpty(match.Groups["useForWeb"].Value))
				{
					CmdUseForWeb = true;
				}
				if (!string.IsNullOrEmpty(match.Groups["shouldOverwrite"].Value))
				{
					CmdShouldOverwrite = true;
				}
			}
		}

		/// <summary>
		/// Parses and converts given <see cref="MediaFormat"/> and <see cref="MediaPreset"/> arguments to command line
		/// </summary>
		/// <param name="mediaFormat"><see cref="MediaFormat"/> type</param>
		/// <param name="mediaPreset"><see cref="MediaPreset"/> type</param>
		public void Parse(MediaFormat mediaFormat, MediaPreset mediaPreset)
		{
			// Guards here because the overload below reads ID and Extension straight off the
			// object.
			if (mediaFormat == null) throw new Exception("mediaFormat cannot be null");

			Parse(mediaFormat.ID, mediaFormat.Extension, mediaPreset);
		}

		/// <summary>
		/// Parses and converts given arguments's MediaFormatID, MediaFormatFileExtension and MediaPreset to command line
		/// </summary>
		/// <param name="mediaFormatID">The file's ID</param>
		/// <param name="mediaFormatFileExtension">The file's extension</param>
		/// <param name="mediaPreset"><see cref="MediaPreset"/> type</param>
		public void Parse(string mediaFormatID, string mediaFormatFileExtension, MediaPreset mediaPreset)
		{

			// Reset precedes validation, so a call that throws still leaves every option cleared.
			InitVariables();

			if (string.IsNullOrEmpty(mediaFormatID)) throw new Exception("mediaFormatID cannot be null");
			if (string.IsNullOrEmpty(mediaFormatFileExtension)) throw new Exception("mediaFormatFileExtension cannot be null");
			// The extension must include its leading dot, matching the keys of FileExtensions such
			// as ".mp4".
			if (!mediaFormatFileExtension.StartsWith(".")) throw new Exception("fileExtension has to be started from '.'");
			if (mediaPreset == null) throw new Exception("mediaPreset cannot be null");

			// Container / Format
			CmdFormat = GetCmdFormatArgumentFromMediaFormat(mediaFormatID, mediaFormatFileExtension);

			// VIDEO
			// Disabled video
			CmdIsDisabledVideo = !mediaPreset.IsEnabledVideoSettings;
			// Video codec
			CmdVideoCodec = GetCmdVideoCodecArgumentFromID(mediaPreset.VideoFormatCodecID);
			// Video width/height
			CmdVideoWidthHeight = CmdVideoWidthHeightFromWidthHeightID(mediaPreset.VideoWidthHeightID);
			// Video frame rate 
			CmdVideoFrameRate = CmdVideoFrameRateFromVideoFrameRateID(mediaPreset.VideoFrameRateID, mediaPreset);
			// Video bitrate
			CmdVideoBitRate = CmdVideoBitRateFromVideoBitRateID(mediaPreset.VideoBitRateID);

			// Video preset
			CmdVideoPresetFile = CmdVideoPresetFileFromVideoPresetFileID(mediaPreset.VideoPresetFileID);
			// Video VBR
			CmdVideoVBRScale = GetCmdVideoVariableBitrateArgumentFromMediaPreset(mediaPreset.VideoUseSameVideoQualityAsSource);

			// AUDIO
			// Disabled audio
			CmdIsDisabledAudio = !mediaPreset.IsEnabledAudioSettings;
			// Audio codec
			CmdAudioCodec = GetCmdAudioCodecArgumentFromID(mediaPreset.AudioFormatCodecID);
			// Channels
			CmdAudioChannels = GetCmdAudioChannelsArgumentFromAudioChannelID(mediaPreset.AudioChannelID);
			// Sample rate
			CmdAudioSampleRate = GetCmdSampleRateArgumentFromSampleRateID(mediaPreset.AudioSampleRateID);
			// Audio bitrate
			CmdAudioBitRate = CmdAudioBitRateFromAudioBitRateID(mediaPreset.AudioBitRateID);

			// Audio VBR
			CmdAudioVBRScale = GetCmdAudioVariableBitrateArgumentFromMediaPreset(mediaPreset.AudioUseSameAudioQualityAsSource);

			// OTHER
			// web
			CmdUseForWeb = GetCmdUseForWebArgumentFromID(mediaPreset.UseForWeb);

			// should overwrite
			CmdShouldOverwrite = true;
		}

		#endregion

		#region Generate methods

		/// <summary>
		/// Generates the cmd line arguments from variables
		/// </summary>
		/// <returns>The cmd line string</returns>
		public string Generate()
		{
			var line = new StringBuilder();

			// Format is the only option always emitted; video and audio codecs are required only
			// when their stream is enabled.
			if (string.IsNullOrEmpty(CmdFormat)) throw new Exception("Format could not be null");

			line.AppendFormat("-f {0}", CmdFormat);

			if (!CmdIsDisabledVideo)
			{
				if (string.IsNullOrEmpty(CmdVideoCodec)) throw new Exception("Video codec could not be null");

				// Video
				line.AppendFormat(" -vcodec {0}", CmdVideoCodec);

				// Video width height 
				if (!string.IsNullOrEmpty(CmdVideoWidthHeight))
				{
					// Option order is fixed: format, video options, audio options, then web and
					// overwrite flags. Parse accepts them in any order.
					line.AppendFormat(" -s {0}", CmdVideoWidthHeight);
				}

				// Video framerate
				if (!string.IsNullOrEmpty(CmdVideoFrameRate))
				{
					line.AppendFormat(" -r {0}", CmdVideoFrameRate);
				}

				// VBR Video
				if (!string.IsNullOrEmpty(CmdVideoVBRScale))
				{
					line.AppendFormat(" -q:v {0}", CmdVideoVBRScale);
				}

				// Video Preset File
				if (!string.IsNullOrEmpty(CmdVideoPresetFile))
				{
					// Quoted so the parser's presetFileName group, which only accepts quoted
					// values, can read the name back.
					line.AppendFormat(" -vpre \"{0}\"", CmdVideoPresetFile);
				}

				// Video Bitrate
				if (!string.IsNullOrEmpty(CmdVideoBitRate))
				{
					line.AppendFormat(" -b:v {0}", CmdVideoBitRate);
				}
			}
			else
			{
				// Not Video
				line.Append(" -vn");
			}

			if (!CmdIsDisabledAudio)
			{
				if (string.IsNullOrEmpty(CmdAudioCodec)) throw new Exception("Audio codec could not be null");

				// Audio
				line.AppendFormat(" -acodec {0}", CmdAudioCodec);

				// Channels
				if (!string.IsNullOrEmpty(CmdAudioChannels))
				{
					line.AppendFormat(" -ac {0}", CmdAudioChannels);
				}

				// Audio sample rate
				if (!string.IsNullOrEmpty(CmdAudioSampleRate))
				{
					line.AppendFormat(" -ar {0}", CmdAudioSampleRate);
				}

				// VBR Audio
				if (!string.IsNullOrEmpty(CmdAudioVBRScale))
				{
					line.AppendFormat(" -q:a {0}", CmdAudioVBRScale);
				}

				// Audio Bitrate
				if (!string.IsNullOrEmpty(CmdAudioBitRate))
				{
					line.AppendFormat(" -b:a {0}", CmdAudioBitRate);
				}
			}
			else
			{
				// Not Audio
				line.Append(" -an");
			}

			// Use for web
			if (CmdUseForWeb)
			{
				line.Append(" -movflags +faststart");
			}

			// Parse from a preset always sets this, so generated lines end with -y and the encoder
			// replaces an existing temporary file without prompting.
			if (CmdShouldOverwrite)
			{
				line.Append(" -y");
			}

			return line.ToString();
		}
		#endregion

		#region Convert methods

		private static string GetCmdFormatArgumentFromMediaFormat(string mediaFormatID, string mediaFormatFileExtension)
		{
			var argument = string.Empty;
			if (string.IsNullOrEmpty(mediaFormatFileExtension)) return argument;

			if (FileExtensions.Items.ContainsKey(mediaFormatFileExtension))
			{
				var extensionArgument = FileExtensions.Items[mediaFormatFileExtension];

				// This single format ID overrides the ".mpg" mapping so the VCD profile is used
				// instead of plain mpeg.
				if (mediaFormatID == "fVCD.mpg")
				{
					extensionArgument = "vcd";
				}

				argument = string.Format("{0}", extensionArgument);
			}

			return argument;
		}

		private static string GetCmdAudioCodecArgumentFromID(string audioCodecID)
		{
			var result = string.Empty;
			if (string.IsNullOrEmpty(audioCodecID)) return result;

			if (AudioCodecs.Items.ContainsKey(audioCodecID))
			{
				result = string.Format("{0}", AudioCodecs.Items[audioCodecID]);
			}

			return result;
		}

		private static string GetCmdVideoCodecArgumentFromID(string videoCodecID)
		{
			var result = string.Empty;
			if (string.IsNullOrEmpty(videoCodecID)) return result;

			if (VideoCodecs.Items.ContainsKey(videoCodecID))
			{
				result = string.Format("{0}", VideoCodecs.Items[videoCodecID]);
			}

			return result;
		}

		private static string GetCmdVideoVariableBitrateArgumentFromMediaPreset(bool useSameQuality)
		{
			// An empty string makes Generate omit -q:v; "0" asks the encoder for the highest
			// quality scale.
			if (!useSameQuality) return "";

			return "0";
		}

		private static string CmdVideoPresetFileFromVideoPresetFileID(string videoFilePresetID)
		{
			var result = string.Empty;

			if (!string.IsNullOrEmpty(videoFilePresetID))
			{
				if (VideoFilePresets.Items.ContainsKey(videoFilePresetID))
				{
					result = VideoFilePresets.Items[videoFilePresetID];
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the use for web argument
		/// </summary>
		/// <returns>True if for web, otherwise false</returns>
		public static bool GetCmdUseForWebArgumentFromID(bool useForWeb)
		{
			return useForWeb;
		}

		private static string CmdVideoWidthHeightFromWidthHeightID(string videoWidthHeightID)
		{
			var result = string.Empty;

			if (string.IsNullOrEmpty(videoWidthHeightID)) return result;

			Match match = widthHeightRegex.Match(videoWidthHeightID);
			if (match.Success)
			{
				result = string.Format("{0}x{1}", match.Groups[@"width"].Value, match.Groups[@"height"].Value);
			}

			return result;
		}

		private static string CmdVideoFrameRateFromVideoFrameRateID(string videoFrameRateID, MediaPreset mediaPreset)
		{
			var result = string.Empty;

			if (string.IsNullOrEmpty(videoFrameRateID)) return result;

			Match match = videoFrameRateRegex.Match(videoFrameRateID);
			if (match.Success)
			{
				// Parsed with the invariant culture so a dot decimal separator works whatever the
				// system locale.
				var rate = double.Parse(match.Groups[@"rate"].Value, CultureInfo.InvariantCulture);
				var denominator = "1";
				// 29.97 is written as the exact ratio 30000/1001 instead of a rounded decimal.
				if (rate != 29.97)
				{
					if (!string.IsNullOrEmpty(mediaPreset.GeneratedDataForEncoder))
					{
						// When the preset's generated encoder data already uses a thousand-based
						// denominator, the rate is scaled to match; for example 23.976 becomes
						// "23976/1000" rather than "23.976/1".
						if (mediaPreset.GeneratedDataForEncoder.Contains("000/"))
						{
							denominator = "1000";
						}
					}
					// With denominator "1" a rate of 25 gives "25/1". The invariant culture keeps the dot
					// of a fractional rate, which ffmpeg needs.
					result = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", rate * int.Parse(denominator), denominator);
				}
				else
				{
					result = string.Format("{0}/{1}", "30000", "1001");
				}
			}

			return result;
		}

		private static string CmdVideoBitRateFromVideoBitRateID(string videoBitRateID)
		{
			var result = string.Empty;

			if (string.IsNullOrEmpty(videoBitRateID)) return result;

			Match match = videoBitRateRegex.Match(videoBitRateID);
			if (match.Success)
			{
				// The ID holds kilobits; for example "vbr800" becomes "800000". A decimal value
				// here fails int.Parse even though the pattern allows a dot.
				result = string.Format("{0}", int.Parse(match.Groups[@"rate"].Value) * 1000);
			}

			return result;
		}

		private static string GetCmdAudioVariableBitrateArgumentFromMediaPreset(bool useSameQuality)
		{
			if (!useSameQuality) return "";

			return "0";
		}

		private static string CmdAudioBitRateFromAudioBitRateID(string audioBitRateID)
		{
			var result = string.Empty;

			if (string.IsNullOrEmpty(audioBitRateID)) return result;

			Match match = audioBitRateRegex.Match(audioBitRateID);
			if (match.Success)
			{
				// Same kilobit scaling as video, but decimals are accepted: "abr128" becomes
				// "128000".
				result = string.Format("{0}", double.Parse(match.Groups[@"rate"].Value, CultureInfo.InvariantCulture) * 1000);
			}

			return result;
		}

		private static string GetCmdAudioChannelsArgumentFromAudioChannelID(string audioChannelID)
		{
			var result = string.Empty;

			if (string.IsNullOrEmpty(audioChannelID)) return result;

			if (AudioChannels.Items.ContainsKey(audioChannelID))
			{
				result = string.Format("{0}", AudioChannels.Items[audioChannelID]);
			}

			return result;
		}

		private static string GetCmdSampleRateArgumentFromSampleRateID(string audioSampleRateID)
		{
			var result = string.Empty;

			if (string.IsNullOrEmpty(audioSampleRateID)) return result;

			Match match = audioSampleRateRegex.Match(audioSampleRateID);
			if (match.Success)
			{
				// Sample rate is passed through in hertz without scaling; "asr44100" gives
				// "44100". A decimal value throws in int.Parse.
				result = string.Format("{0}", int.Parse(match.Groups[@"rate"].Value));
			}

			return result;
		}

		private static void FillFileExtensions()
		{
			FileExtensions.Clear();
			FileExtensions.AddOrUpdate(@".mp4", @"mp4");
			// Both .wmv and .wma map to the asf container.
			FileExtensions.AddOrUpdate(@".wmv", @"asf");
			FileExtensions.AddOrUpdate(@".mov", @"mov");
			FileExtensions.AddOrUpdate(@".3g2", @"3g2");
			FileExtensions.AddOrUpdate(@".3gp", @"3gp");
			FileExtensions.AddOrUpdate(@".avi", @"avi");
			FileExtensions.AddOrUpdate(@".flv", @"flv");
			FileExtensions.AddOrUpdate(@".mkv", @"matroska");
			FileExtensions.AddOrUpdate(@".mpg", @"mpeg");
			FileExtensions.AddOrUpdate(@".swf", @"swf");
			FileExtensions.AddOrUpdate(@".ts", @"mpegts");
			FileExtensions.AddOrUpdate(@".webm", @"webm");
			FileExtensions.AddOrUpdate(@".vob", @"dvd");
			FileExtensions.AddOrUpdate(@".ac3", @"ac3");
			FileExtensions.AddOrUpdate(@".mp2", @"mp2");
			FileExtensions.AddOrUpdate(@".wav", @"wav");
			FileExtensions.AddOrUpdate(@".mp3", @"mp3");
			// Raw AAC files are written through the adts muxer.
			FileExtensions.AddOrUpdate(@".aac", @"adts");
			FileExtensions.AddOrUpdate(@".flac", @"flac");
			FileExtensions.AddOrUpdate(@".ogg", @"ogg");
			FileExtensions.AddOrUpdate(@".wma", @"asf");
		}

		private static void FillFilePresets()
		{
			VideoFilePresets.Clear();
			VideoFilePresets.AddOrUpdate(@"vpflibx264-baseline", @"libx264-baseline");
			VideoFilePresets.AddOrUpdate(@"vpflibx264-main", @"libx264-main");
			VideoFilePresets.AddOrUpdate(@"vpflibvpx-360p", @"libvpx-360p");
			VideoFilePresets.AddOrUpdate(@"vpflibvpx-720p", @"libvpx-720p");
			VideoFilePresets.AddOrUpdate(@"vpflibvpx-1080p", @"libvpx-1080p");
		}

		private static void FillAudioCodecs()
		{
			AudioCodecs.Clear();
			AudioCodecs.AddOrUpdate(@"afcAAC", @"aac");
			AudioCodecs.AddOrUpdate(@"afcMP3", @"libmp3lame");
			AudioCodecs.AddOrUpdate(@"afcWMAV1", @"wmav1");
			AudioCodecs.AddOrUpdate(@"afcWMAV2", @"wmav2");
			AudioCodecs.AddOrUpdate(@"afcAC3", @"ac3");
			AudioCodecs.AddOrUpdate(@"afcMP2", @"mp2");
			AudioCodecs.AddOrUpdate(@"afcPCMs16le", @"pcm_s16le");
			AudioCodecs.AddOrUpdate(@"afcPCMu8", @"pcm_u8");
			AudioCodecs.AddOrUpdate(@"afcPCMA-law", @"pcm_alaw");
			AudioCodecs.AddOrUpdate(@"afcPCMmu-law", @"pcm_mulaw");
			AudioCodecs.AddOrUpdate(@"afcADPCMIMA", @"adpcm_ima_wav");
			AudioCodecs.AddOrUpdate(@"afcADPCMMicrosoft", @"adpcm_ms");
			AudioCodecs.AddOrUpdate(@"afcVORBIS", @"libvorbis");
			AudioCodecs.AddOrUpdate(@"afcFLAC", @"flac");
			AudioCodecs.AddOrUpdate(@"afcAMRNarrow-Band", @"libopencore_amrnb");
			AudioCodecs.AddOrUpdate(@"afcAMRWide-Band", @"libvo_amrwbenc");
		}

		private static void FillVideoCodecs()
		{
			VideoCodecs.Clear();
			VideoCodecs.AddOrUpdate(@"vfcH.264", @"libx264");
			VideoCodecs.AddOrUpdate(@"vfcH.265", @"libx265");
			VideoCodecs.AddOrUpdate(@"vfcMPEG-4", @"mpeg4");
			VideoCodecs.AddOrUpdate(@"vfcXvid", @"libxvid");
			VideoCodecs.AddOrUpdate(@"vfcH.263", @"h263");
			VideoCodecs.AddOrUpdate(@"vfcH.263+", @"h263p");
			VideoCodecs.AddOrUpdate(@"vfcWMV1", @"wmv1");
			VideoCodecs.AddOrUpdate(@"vfcWMV2", @"wmv2");
			VideoCodecs.AddOrUpdate(@"vfcMPEG2", @"mpeg2video");
			VideoCodecs.AddOrUpdate(@"vfcMPEG1", @"mpeg1video");
			VideoCodecs.AddOrUpdate(@"vfcMSMPEG-4", @"msmpeg4");
			VideoCodecs.AddOrUpdate(@"vfcMSMPEG-4V2", @"msmpeg4v2");
			VideoCodecs.AddOrUpdate(@"vfcMSMPEG-4V1", @"msmpeg4v1");
			VideoCodecs.AddOrUpdate(@"vfcM-JPEG", @"mjpeg");
			VideoCodecs.AddOrUpdate(@"vfcHuffYUV", @"huffyuv");
			VideoCodecs.AddOrUpdate(@"vfcRawVideo", @"rawvideo");
			VideoCodecs.AddOrUpdate(@"vfcFLV", @"flv");
			// Shares the encoder with plain H.264; only the preset's other settings, such as the
			// web flag, differ.
			VideoCodecs.AddOrUpdate(@"vfcH.264forweb", @"libx264");
			VideoCodecs.AddOrUpdate(@"vfcVP8", @"libvpx");
			VideoCodecs.AddOrUpdate(@"vfcVP9", @"libvpx-vp9");
		}

		private static void FillAudioChannels()
		{
			AudioChannels.Clear();
			AudioChannels.AddOrUpdate("achMono", "1");
			AudioChannels.AddOrUpdate("achStereo", "2");
			// 5.1 is six discrete channels, so the channel count is 6.
			AudioChannels.AddOrUpdate("ach5.1", "6");			
		}

		#endregion
	}
}
