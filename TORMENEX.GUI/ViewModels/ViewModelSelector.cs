/*
 * A selector view model that holds a collection of items and tracks one selected item. Change
 * notices for SelectedItem and SelectedIndex go out together, and only when the selection actually
 * changes.
 */
using System;
using System.Threading;
using System.Collections.Generic;

using TORMENEX.GUI.Abstract;

namespace TORMENEX.GUI.ViewModels
{
    public partial class ViewModelSelector : ViewModel
    {
        #region Constructors

        /// <summary>
        /// The cast picks the constructor overload that takes a loader from a string and a
        /// cancellation token to items, and passes null for it.
        /// </summary>
        public ViewModelSelector() : this ((Func<string, CancellationToken, IEnumerable<ViewModelCollectionItem>>) null)
        {
        }
        #endregion

        #region SelectedItem

        private ViewModelCollectionItem selectedItem;

        public ViewModelCollectionItem SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                // The change test is made before assignment, so setting the same item again raises
                // nothing. SelectedIndex is notified alongside because it follows the selected
                // item.
                bool isSelectedItemChanged = (this.selectedItem != value);

                this.selectedItem = value;

                if (isSelectedItemChanged)
                {
                    RaisePropertyChanged("SelectedItem");
                    RaisePropertyChanged("SelectedIndex");
                }
            }
        }

        #endregion

        #region Item

        public ViewModelCollection Items
        {
            get;
            private set;
        }

        void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        #endregion
    }
}
