/*
 * Audio channel option identified by its ID, which is null when built without arguments.
 */
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class AudioChannel : BaseDomainModelCollectionItem
	{
		public AudioChannel() : this(null) {}

		public AudioChannel(string id)
		{
			this.ID = id;
		}
	}
}
