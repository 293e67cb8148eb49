/*
 * Update period item with an ID and a code; it has only the constructor that takes an ID.
 */
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.Model.Media.DomainModels.SettingsParts
{
	public class UpdatePeriod : BaseDomainModelCollectionItem
	{
		public string Code { get; set; }

		public UpdatePeriod(string id)
		{
			this.ID = id;
		}
	}
}
