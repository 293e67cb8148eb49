using System;
using System.Collections.Generic;
using System.Threading;

namespace TORMENEX.GUI.ViewModels
{
    public partial class ViewModelSelector
    {
        /// <summary>
        /// With a loader, Items loads itself through it; without one it is a plain collection.
        /// </summary>
        public ViewModelSelector(Func<string, CancellationToken, IEnumerable<ViewModelCollectionItem>> dataLoader)
        {
            Items = dataLoader == null ? new ViewModelCollection() : new ViewModelCollectionWithDataLoader(dataLoader);
        }

        /// <summary>
        /// Another name of Items.
        /// </summary>
        public ViewModelCollection CollectionItems
        {
            get { return Items; }
        }

        /// <summary>
        /// The place of SelectedItem in Items, -1 for none; it is raised with SelectedItem.
        /// </summary>
        public int SelectedIndex
        {
            get { return SelectedItem == null ? -1 : Items.IndexOf(SelectedItem); }
            set { SelectedItem = value >= 0 && value < Items.Count ? Items[value] : null; }
        }

        /// <summary>
        /// True once an item is chosen.
        /// </summary>
        public bool IsValidValueForDownload
        {
            get { return SelectedItem != null; }
        }
    }
}
