/*
 * Named group of media formats; its format collection starts empty but can be replaced.
 */
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.Common;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class MediaFormatCategory : BaseDomainModelCollectionItem
	{
		public BaseDomainModelCollection<MediaFormat> Formats { get; set; }

		public MediaFormatCategory() : this(null) { }

		public MediaFormatCategory(string id)
		{
			this.ID = id;
			this.Formats = new BaseDomainModelCollection<MediaFormat>();
		}
	}
}
