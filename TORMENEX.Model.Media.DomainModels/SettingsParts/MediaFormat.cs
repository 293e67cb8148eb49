/*
 * Output container format with an extension, an active flag, its own presets and the IDs of the
 * video and audio codecs it allows; the preset collection and both ID lists start empty, and only
 * the presets can be swapped out.
 */
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class MediaFormat : BaseDomainModelCollectionItem
	{
		public bool IsActive { get; set; }
		public string Extension { get; set; }

		public BaseDomainModelCollection<MediaPreset> Presets { get; set; }

		public BaseDomainModelIDCollection VideoFormatCodecIDs { get; private set; }
		public BaseDomainModelIDCollection AudioFormatCodecIDs { get; private set; }

		public MediaFormat() : this(null) { }

		public MediaFormat(string id)
		{
			this.ID = id;
			this.Presets = new BaseDomainModelCollection<MediaPreset>();
			this.VideoFormatCodecIDs = new BaseDomainModelIDCollection();
			this.AudioFormatCodecIDs = new BaseDomainModelIDCollection();
		}
	}
}
