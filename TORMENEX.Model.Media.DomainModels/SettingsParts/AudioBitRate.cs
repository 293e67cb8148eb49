/*
 * Audio bit rate option identified only by its ID; the parameterless constructor leaves the ID
 * null.
 */
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class AudioBitRate : BaseDomainModelCollectionItem
	{
		public AudioBitRate() : this(null) {}

		public AudioBitRate(string id)
		{
			this.ID = id;
		}
	}
}
