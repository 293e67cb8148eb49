/*
 * Whole catalog of encoding choices: a tree of categories, formats and presets, next to ID-keyed
 * tables of audio and video codecs and their option values. The lookup methods walk the tree by
 * flattening every category's formats in collection order, and ToJson serializes the entire
 * catalog in one piece. A static Default instance can hold a shared catalog.
 */
using System.Collections.Generic;
using System.Linq;

using TORMENEX.Common;
using TORMENEX.Common.Json;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class MediaFormatsAndPresets : BaseDomainModel, IJsonSerializable
	{
		/// <summary>
		/// Shared, settable instance; it is null until some caller assigns it.
		/// </summary>
		public static MediaFormatsAndPresets Default { get; set; }

		public BaseDomainModelCollection<MediaFormatCategory> MediaFormatCategories { get; private set; }

		public BaseDomainModelIDHash<AudioFormatCodec> AudioFormatCodecs { get; private set; }
		public BaseDomainModelIDHash<AudioBitRate> AudioBitrates { get; private set; }
		public BaseDomainModelIDHash<AudioChannel> AudioChannels { get; private set; }
		public BaseDomainModelIDHash<AudioSampleRate> AudioSampleRates { get; private set; }

		public BaseDomainModelIDHash<VideoFormatCodec> VideoFormatCodecs { get; private set; }
		public BaseDomainModelIDHash<VideoBitRate> VideoBitRates { get; private set; }
		public BaseDomainModelIDHash<VideoFrameRate> VideoFrameRates { get; private set; }
		public BaseDomainModelIDHash<VideoWidthHeight> VideoWidthHeights { get; private set; }
		public BaseDomainModelIDHash<VideoPresetFile> VideoPresetFiles { get; private set; }

		public MediaFormatsAndPresets()
		{
			this.MediaFormatCategories = new BaseDomainModelCollection<MediaFormatCategory>();

			this.AudioFormatCodecs = new BaseDomainModelIDHash<AudioFormatCodec>();
			this.AudioBitrates = new BaseDomainModelIDHash<AudioBitRate>();
			this.AudioChannels = new BaseDomainModelIDHash<AudioChannel>();
			this.AudioSampleRates = new BaseDomainModelIDHash<AudioSampleRate>();

			this.VideoFormatCodecs = new BaseDomainModelIDHash<VideoFormatCodec>();
			this.VideoBitRates = new BaseDomainModelIDHash<VideoBitRate>();
			this.VideoFrameRates = new BaseDomainModelIDHash<VideoFrameRate>();
			this.VideoWidthHeights = new BaseDomainModelIDHash<VideoWidthHeight>();
			this.VideoPresetFiles = new BaseDomainModelIDHash<VideoPresetFile>();
		}

		public MediaPreset FindPresetByID(string objectID)
		{
			// A null ID matches nothing and returns null without walking the tree.
			if (objectID == null)
				return null;

			MediaPreset result = null;
			// Formats are visited category by category; the loop stops at the first format holding
			// a preset whose ID matches by ObjectID.IsEqual, so with duplicate IDs the earliest
			// one wins.
			foreach (var format in this.MediaFormatCategories.Items.SelectMany(mfc => mfc.Formats.Items))
			{
				result = format.Presets.Items.Where(p => ObjectID.IsEqual(objectID, p.ID)).FirstOrDefault();
				if (result != null)
					break;
			}

			return result;
		}

		public MediaFormat FindFormatByID(string objectID)
		{
			if (objectID == null)
				return null;

			// Same flattened walk as FindPresetByID, returning the first matching format or null.
			return this.MediaFormatCategories.Items.SelectMany(mfc => mfc.Formats.Items).Where(f => ObjectID.IsEqual(objectID, f.ID)).FirstOrDefault();
		}
		
		public IEnumerable<MediaFormat> GetAllFormats()
		{
			// The query is lazy, so it reflects the collections as they are when enumerated, not
			// when this is called.
			return  this.MediaFormatCategories.Items.SelectMany(mfc => mfc.Formats.Items);
		}

		public string ToJson()
		{
			return JsonSerializator.Serialize(this);
		}
	}
}
