/*
 * Maps models by their ID, keeping only the latest model for each ID.
 */
using System.Collections.Generic;
using TORMENEX.Model.DomainModels.Abstract;

namespace TORMENEX.Model.DomainModels.Common
{
    public class BaseDomainModelIDHash<T> where T : BaseDomainModel
    {
        public Dictionary<string, T> Pairs { get; private set; }

        public BaseDomainModelIDHash()
        {
            Pairs = new Dictionary<string, T>();
        }

        /// <summary>
        /// Replaces any model with the same ID; a null model or null ID throws.
        /// </summary>
        public void AddOrUpdate(T model)
        {
            if (Pairs.ContainsKey(model.ID))
                Pairs[model.ID] = model;
            else
                Pairs.Add(model.ID, model);
        }

        public void Clear()
        {
            Pairs.Clear();
        }

        /// <summary>
        /// Returns null for a null, empty or unknown ID rather than throwing.
        /// </summary>
        public T GetModelByID(string id)
        {
            T model = null;

            if (!string.IsNullOrEmpty(id))
            {
                if (Pairs.ContainsKey(id))
                    model = Pairs[id];
            }
            return model;
        }
    }
}
