namespace TORMENEX.Model.DomainModels.Abstract
{
    /// <summary>
    /// A domain model held in an ID-keyed collection, with a description to show.
    /// </summary>
    public abstract class BaseDomainModelCollectionItem : BaseDomainModel
    {
        public virtual string Description { get; set; }
    }
}
