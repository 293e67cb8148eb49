/*
 * Video bit rate option holding just an ID, null by default.
 */
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class VideoBitRate : BaseDomainModelCollectionItem
	{
		public VideoBitRate() : this(null) {}
		public VideoBitRate(string id)
		{
			this.ID = id;
		}
	}
}
