/*
 * Audio codec entry listing, by ID, the bit rates, channel layouts and sample rates it supports;
 * the constructor creates all three lists empty, and they cannot be replaced from outside.
 */
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class AudioFormatCodec : BaseDomainModelCollectionItem
	{
		public BaseDomainModelIDCollection AudioBitRateIDs { get; private set; }
		public BaseDomainModelIDCollection AudioChannelIDs { get; private set; }
		public BaseDomainModelIDCollection AudioSampleRateIDs { get; private set; }

		public AudioFormatCodec() : this(null) {}

		public AudioFormatCodec(string id)
		{
			this.ID = id;
			this.AudioBitRateIDs = new BaseDomainModelIDCollection();
			this.AudioChannelIDs = new BaseDomainModelIDCollection();
			this.AudioSampleRateIDs = new BaseDomainModelIDCollection();
		}
	}
}
