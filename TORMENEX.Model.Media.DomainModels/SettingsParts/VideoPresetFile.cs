/*
 * Video preset file option identified by an ID that defaults to null.
 */
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class VideoPresetFile : BaseDomainModelCollectionItem
	{
		public VideoPresetFile() : this(null) { }
		public VideoPresetFile(string id)
		{
			this.ID = id;
		}
	}
}
