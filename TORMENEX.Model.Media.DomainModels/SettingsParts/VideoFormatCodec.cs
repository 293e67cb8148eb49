/*
 * Video codec entry listing, by ID, the bit rates, frame rates, frame sizes and preset files it
 * supports. Each list is created empty in the constructor and cannot be replaced from outside, so
 * callers add to it.
 */
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class VideoFormatCodec : BaseDomainModelCollectionItem
	{
		public BaseDomainModelIDCollection VideoBitRateIDs { get; private set; }
		public BaseDomainModelIDCollection VideoFrameRateIDs { get; private set; }
		public BaseDomainModelIDCollection VideoWidthHeightsIDs { get; private set; }
		public BaseDomainModelIDCollection VideoPresetFileIDs { get; private set; }

		public VideoFormatCodec() : this(null) {}

		public VideoFormatCodec(string id)
		{
			this.ID = id;
			this.VideoBitRateIDs = new BaseDomainModelIDCollection();
			this.VideoFrameRateIDs = new BaseDomainModelIDCollection();
			this.VideoWidthHeightsIDs = new BaseDomainModelIDCollection();
			this.VideoPresetFileIDs = new BaseDomainModelIDCollection();
		}
	}
}
