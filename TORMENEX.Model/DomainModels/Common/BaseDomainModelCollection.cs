/*
 * Holds a list of items and finds them by ID through ObjectID.IsEqual.
 */
using TORMENEX.Common;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;
using System.Collections.Generic;
using System.Linq;

namespace TORMENEX.Model.DomainModels.Common
{
    public class BaseDomainModelCollection<T> : BaseDomainModel where T : BaseDomainModelCollectionItem
    {
        public List<T> Items { get; private set; }

        public BaseDomainModelCollection()
        {
            Items = new List<T>();
        }

        public T FindByID(string domainModelID)
        {
            var list = FindByIDs(new[] { domainModelID });
            if (list == null)
                return null;

            return list.FirstOrDefault();
        }

        public IEnumerable<T> FindByIDs(IEnumerable<string> domainModelIDs)
        {
            if (domainModelIDs == null)
                return null;

            // Lazy: evaluated again on each enumeration against the current Items, in list order.
            // A null ID never matches, since FirstOrDefault returns that null.
            return Items.Where(it => domainModelIDs.Where(dm => ObjectID.IsEqual(it.ID, dm)).FirstOrDefault() != null);
        }
    }
}
