/*
 * Video frame rate option identified only by its ID, null by default.
 */
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class VideoFrameRate : BaseDomainModelCollectionItem
	{
		public VideoFrameRate() : this(null) {}
		public VideoFrameRate(string id)
		{
			this.ID = id;
		}
	}
}
