/*
 * Base for models identified by a string ID; GetID returns null instead of throwing when given no
 * model.
 */
namespace TORMENEX.Model.DomainModels.Abstract
{
    public abstract class BaseDomainModel
    {
        public virtual string ID { get; set; }

        public BaseDomainModel()
        {
        }

        public static string GetID(BaseDomainModel domainModel)
        {
            if (domainModel != null)
                return domainModel.ID;

            return null;
        }
    }
}
