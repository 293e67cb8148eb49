/*
 * Collects progress snapshots of items and passes on only those that changed since their last
 * report. Add stores the item with values copied from its ProcessingFile, compares the item's hash
 * string with the one last kept for its ID and, if new or different, queues it. PopChangedItems
 * returns the queue and empties it. Keying by ID means several changes between pops collapse to
 * the latest, and no lock is taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORMENEX.Common;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.Model.DomainModels.ProcessingFileParts;

namespace TORMENEX.Model.DomainModels.Common
{
    /// <summary>
    /// Keeps the last reported state per item and passes on only entries whose hash changed.
    /// Items are keyed by ID, since their hash changes with their progress.
    /// </summary>
    public class ProgressBag<T> where T : BaseDomainModel
    {
        private Dictionary<string, ProgressBagItem<T>> lastChangedItems = new Dictionary<string, ProgressBagItem<T>>();
        private Dictionary<string, ProgressBagItem<T>> changedItems = new Dictionary<string, ProgressBagItem<T>>();

        public ProgressBag()
        {
        }

        public void Add(ProcessingFile processingFile, T item, bool isProcessingFileCompleted, bool shouldRemove)
        {
            var itemHash = GetHash(item);
            // Built before the check, so processingFile must not be null even when the entry is
            // then dropped.
            var bagItem = new ProgressBagItem<T>(item, itemHash, isProcessingFileCompleted, processingFile.TargetFileFolder,
                processingFile.TargetFileName, processingFile.ScreenShot, processingFile.FileDuration, shouldRemove);

            if (lastChangedItems.ContainsKey(item.ID))
            {
                // Example: hash "7" is reported and popped; a later Add with "7" queues nothing,
                // while "9" queues it again.
                if (lastChangedItems[item.ID].ProcessingDataHash == itemHash)
                    return;
            }
            
            // The first sighting and every change are recorded and queued.
            lastChangedItems[item.ID] = bagItem;
            changedItems[item.ID] = bagItem;
        }

        public void Remove(T item)
        {
            // Forgets the item in both maps, so its next Add counts as a first sighting.
            lastChangedItems.Remove(item.ID);

            changedItems.Remove(item.ID);
        }

        public ProgressBagItem<T>[] PopChangedItems()
        {
            // The array is a copy; entries queued after this call wait for the next pop.
            var itemsArray = changedItems.Values.ToArray();
            changedItems.Clear();
            return itemsArray;
        }

        public void ClearAll()
        {
            ClearChangedItems();
            ClearLastChangedItems();
        }

        public void ClearChangedItems()
        {
            changedItems.Clear();
        }

        public void ClearLastChangedItems()
        {
            // Makes the next Add of every item count as changed.
            lastChangedItems.Clear();
        }

        private string GetHash(T item)
        {
            return item.GetHashCode().ToString();
        }
    }

    public class ProgressBagItem<T>
    {
        /// <summary>
        /// Holds the item reference, so later changes to it show through; only the hash and file
        /// values are fixed at Add time.
        /// </summary>
        public T ProcessingData { get; private set; }
        public string ProcessingDataHash { get; private set; }
        public bool IsProcessingFileCompleted { get; private set; }
        public string TargetFileFolder { get; private set; }
        public string TargetFileName { get; private set; }
        public VideoScreenShot ScreenShot { get; private set; }
        public TimeSpan? FileDuration { get; private set; }
        public bool ShouldRemove { get; private set; }

        public ProgressBagItem(T processingData, string processingDataHash, bool isProcessingFileCompleted, string targetFileFolder, string targetFileName,
            VideoScreenShot screenShot, TimeSpan? fileDuration, bool shouldRemove)
        {
            ProcessingData = processingData;
            ProcessingDataHash = processingDataHash;
            TargetFileFolder = targetFileFolder;
            TargetFileName = targetFileName;
            ScreenShot = screenShot;
            FileDuration = fileDuration;
            IsProcessingFileCompleted = isProcessingFileCompleted;
            ShouldRemove = shouldRemove;
        }

        public string GetTargetFile()
        {
            // Throws when no target name was captured; the folder is combined as given.
            if (string.IsNullOrEmpty(TargetFileName))
                throw new Exception("target file name is empty");

            return System.IO.Path.Combine(TargetFileFolder, TargetFileName);
        }
    }
}
