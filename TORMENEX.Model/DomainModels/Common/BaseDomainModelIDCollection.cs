/*
 * Keeps a plain list of string IDs, duplicates allowed, with ordinal lookup.
 */
using TORMENEX.Common;
using TORMENEX.Model.DomainModels.Abstract;
using System.Collections.Generic;
using System.Linq;

namespace TORMENEX.Model.DomainModels.Common
{
    public class BaseDomainModelIDCollection
    {
        public List<string> IDs { get; private set; }

        public BaseDomainModelIDCollection()
        {
            IDs = new List<string>();
        }

        public bool Contains(string itemId)
        {
            // Contains(null) is false even after a null was added, because the match itself is
            // null.
            return IDs.Where(id => id == itemId).FirstOrDefault() != null;
        }

        public void Add(string id)
        {
            IDs.Add(id);
        }

        public void AddRange(IEnumerable<string> idRange)
        {
            IDs.AddRange(idRange);
        }

        public IEnumerable<string> GetIDs()
        {
            // Returns the backing list itself, not a copy.
            return IDs;
        }

        public void Clear()
        {
            IDs.Clear();
        }
    }
}
