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
    }
}
