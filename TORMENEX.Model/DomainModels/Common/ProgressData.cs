/*
 * Bundles counts, the longest remaining time and the changed items for one progress report.
 */
using TORMENEX.Common;
using System;

namespace TORMENEX.Model.DomainModels.Common
{
    public class ProgressData<T>
    {
        public int TotalItemsCount { get; set; }
        public int ProcessingItemsCount { get; set; }
        public TimeSpan? MaxRemainedTime { get; set; }

        public ProgressBagItem<T>[] ChangedItems;

        public ProgressData()
        {
            TotalItemsCount = 0;
            ProcessingItemsCount = 0;
        }

        public bool HasItems()
        {
            // ChangedItems must be assigned first; the constructor leaves it null.
            return ChangedItems.Length > 0;
        }

        public virtual string GetDescription()
        {
            return string.Format("Total = {0}, Processing = {1}, Remained time = {2}", TotalItemsCount, ProcessingItemsCount,
                Utils.DurationToOptimalDescription(MaxRemainedTime));
        }
    }
}
