/*
 * Audio sample rate option known only by its ID, left null by the parameterless constructor.
 */
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class AudioSampleRate : BaseDomainModelCollectionItem
	{
		public AudioSampleRate() : this(null) {}

		public AudioSampleRate(string id)
		{
			this.ID = id;
		}
	}
}
