/*
 * Frame size option identified by its ID, null when built without arguments.
 */
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class VideoWidthHeight : BaseDomainModelCollectionItem
	{
		public VideoWidthHeight() : this(null) {}
		public VideoWidthHeight(string id)
		{
			this.ID = id;
		}
	}
}
