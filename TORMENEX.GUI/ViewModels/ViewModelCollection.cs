/*
 * An observable collection of item view models that is itself a view model. It keeps an IsChanged
 * flag that is set by its own property notifications and by its items' IsChanged notifications. It
 * filters through the WPF default collection view by matching each item's Description against
 * Filter, and it caches the filtered count. Bulk refills go through ClearAndFill or
 * BeginUpdate/EndUpdate and are announced as a single Reset. The constructor subscribes the
 * collection to its own CollectionChanged, and that handler keeps item subscriptions in step and
 * raises Count and Items[]. OnCollectionChanged marshals dispatcher-bound listeners onto their
 * dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

using TORMENEX.Common;
using TORMENEX.GUI.Abstract;

namespace TORMENEX.GUI.ViewModels
{
    public class ViewModelCollection : ObservableCollection<ViewModelCollectionItem>, IViewModel
    {
        public string ID { get; private set; }

        public bool IsChanged
        {
            get { return isChanged;}
            set
            {
                // The lock drops the assignment itself, not just the event, so IsChanged keeps its
                // old value while locked.
                if ((isChanged != value) && (!LockIsChangedPropertyModifyingAndEventRaisingForIt))
                {
                    isChanged = value;

                    LogPropertyChanging(ViewModel.IsChangedPropertyName);
                    // Raised directly here because RaisePropertyChanged skips IsChanged property
                    // names.
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs(ViewModel.IsChangedPropertyName));
                    LogPropertyChanged(ViewModel.IsChangedPropertyName);
                }
            }
        }

        public bool LockIsChangedPropertyModifyingAndEventRaisingForIt
        {
            get;
            set;
        }

        public bool LockNotifyPropertyChanged
        {
            get;
            set;
        }

        public virtual string Filter
        {
            get
            {
                return filter;
            }
            set
            {
                filter = value;
                // Refreshing reruns OnIsItemContainsFilter for every item in the default view.
                collectionView.Refresh();

                NotifyAboutChangesOfFilteredItemsCountInCollection();
            }
        }

        /// <summary>
        /// Made on first use: the default view's type is PresentationFramework's.
        /// </summary>
        private ICollectionView collectionView
        {
            get
            {
                if (defaultView == null)
                {
                    // The view's Filter is wired once, on first access, and points at
                    // IsItemContainsFilter through OnIsItemContainsFilter.
                    defaultView = CollectionViewSource.GetDefaultView(this);
                    defaultView.Filter = OnIsItemContainsFilter;
                }
                return defaultView;
            }
        }

        public bool IsLoading
        {
            get
            {
                // Unset reads as false. The first assignment of false still raises, because null
                // differs from false.
                if (!isLoading.HasValue)
                {
                    return false;
                }

                return isLoading.Value;
            }
            private set
            {
                if (isLoading != value)
                {
                    isLoading = value;

                    RaisePropertyChanged("IsLoading");
                }
            }
        }

        public int CountOfFilteredItems
        {
            get
            {
                // The cached count is kept until
                // NotifyAboutChangesOfFilteredItemsCountInCollection invalidates it.
                if (!isCountOfFilteredItemsInvalidated)
                {
                    return countOfFilteredItems;
                }

                // Counts over the underlying items with IsItemContainsFilter, not through the
                // collection view.
                countOfFilteredItems = this.Where(delegate (ViewModelCollectionItem it)
                {
                    return IsItemContainsFilter(it);
                }).Count();

                isCountOfFilteredItemsInvalidated = false;

                return countOfFilteredItems;
            }
        }

        public bool IsNotifyAboutChanges
        {
            get;
            private set;
        }

        /// <summary>
        /// Cleared by whoever refills the items by hand, so the list's loader fills it anew.
        /// </summary>
        public bool IsReloaded
        {
            get;
            set;
        }

        public bool ShouldSubscribeItemsOnChangedEvent
        {
            get;
            set;
        }

        protected override event PropertyChangedEventHandler PropertyChanged;

        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        public ViewModelCollection()
        {
            ID = ObjectID.GenerateNewID();

            ShouldSubscribeItemsOnChangedEvent = true;

            this.CollectionChanged += ViewModelCollection_CollectionChanged;
        }

        public void ReApplyFilter()
        {
            // Reassigning the same value runs the setter, which refreshes the view and invalidates
            // the filtered count.
            Filter = Filter;
        }

        public int GetNearestNonDeletedItemIndex(int currentIndex)
        {
            // Returns the next index if one exists, otherwise the previous one. With 5 items,
            // index 2 gives 3, index 4 gives 3, index 0 in a one-item list gives -1, and -1 gives
            // -1.
            int nearestNonDeletedItemIndex = -1;

            if (currentIndex != -1)
            {
                int lessIndex    = -1;
                int biggestIndex = -1;

                for (int i = currentIndex - 1; i >= 0; i--)
                {
                    // This test always holds on the first pass, so lessIndex becomes currentIndex
                    // - 1 whenever that is not negative.
                    if (i > lessIndex)
                    {
                        lessIndex = i;
                        break;
                    }
                }

                for (int i = currentIndex + 1; i < Items.Count  ; i++)
                {
                    if (i > lessIndex)
                    {
                        biggestIndex = i;
                        break;
                    }
                }

                if (biggestIndex != -1)
                {
                    nearestNonDeletedItemIndex = biggestIndex;
                }
                else
                {
                    nearestNonDeletedItemIndex = lessIndex;
                }
            }

            return nearestNonDeletedItemIndex;
        }
        public ViewModelCollectionItem FindByID(ViewModelCollectionItem item)
        {
            ViewModelCollectionItem result = null;

            // A null item or null ID yields null without searching.
            if ((item != null) && (item.ID != null))
            {
                result = FindByID(item.ID);
            }

            return result;
        }
        public ViewModelCollectionItem FindByID(string objectID)
        {
            ViewModelCollectionItem result = null;

            if (objectID != null)
            {
                // Returns the first item whose ID matches under ObjectID.IsEqual, or null when
                // none matches.
                result = (from t in Items
                          where ObjectID.IsEqual(t.ID, objectID)
                          select t).FirstOrDefault();
            }

            return result;
        }

        public void ClearAndFill(IEnumerable<ViewModelCollectionItem> dataToAdd)
        {
            ClearAndFill(dataToAdd, null);
        }
        public void ClearAndFill(IEnumerable<ViewModelCollectionItem> dataToAdd, Action<ViewModelCollection> collectionChanged)
        {
            // Throws if a CollectionChanged handler is modifying the collection while another
            // listener is attached. BlockReentrancy then keeps handlers from changing it during
            // the refill.
            CheckReentrancy();

            using (BlockReentrancy())
            {
                List<ViewModelCollectionItem> oldItems = new List<ViewModelCollectionItem>();
                oldItems.AddRange(Items);
                // Working on Items directly raises no per-item events. The single Reset sent
                // afterwards stands in for them.
                Items.Clear();
               
                if (dataToAdd != null)
                {
                    foreach (var item in dataToAdd)
                    {
                        Items.Add(item);
                    }
                }

                // New items are subscribed before old ones are unsubscribed, so an item present in
                // both keeps exactly one subscription.
                NotifyAboutChangesOfItemsCountInCollection(collectionChanged, Items as IList, oldItems);
            }
        }

        /// <summary>
        /// Changes made until EndUpdate reach the listeners as one Reset.
        /// </summary>
        public void BeginUpdate()
        {
            // The snapshot lets EndUpdate unsubscribe the earlier items. While the lock is set the
            // self-handler does not run, so items added in between are subscribed only at
            // EndUpdate.
            itemsBeforeUpdate = new List<ViewModelCollectionItem>(Items);
            LockNotifyPropertyChanged = true;
        }

        public void EndUpdate()
        {
            LockNotifyPropertyChanged = false;
            // Without a preceding BeginUpdate, this list is null and nothing is unsubscribed.
            SubscribeItemsOnChangedEvent(null, itemsBeforeUpdate);
            NotifyAboutChangesOfItemsCountInCollection(Items as IList, null);
        }

        public void NotifyAboutChangesOfFilteredItemsCountInCollection()
        {
            isCountOfFilteredItemsInvalidated = true;

            // The lock stops RaisePropertyChanged from setting IsChanged, so a filter change does
            // not mark the collection changed.
            LockIsChangedPropertyModifyingAndEventRaisingForIt = true;
            RaisePropertyChanged("CountOfFilteredItems");
            LockIsChangedPropertyModifyingAndEventRaisingForIt = false;
        }
        public void NotifyAboutChangesOfItemsCountInCollection(IList newItems, IList oldItems)
        {
            NotifyAboutChangesOfItemsCountInCollection(null, newItems, oldItems);
        }

        public void AddItemAndSubscribeOnPropertyChanged(ViewModelCollectionItem item, int itemIndex = -1)
        {
            // Adds through Items, so no CollectionChanged or Count notification is raised. The
            // subscription is made here instead of in the self-handler.
            item.PropertyChanged += collectionItem_PropertyChanged;

            if (itemIndex == -1)
            {
                Items.Add(item);
            }
            else
            {
                Items.Insert(itemIndex, item);
            }
        }
        
        protected void RaisePropertyChanged(string propertyName)
        {
            // Every notified property, including Count and Items[], marks the collection changed
            // unless the lock is set.
            IsChanged = true;

            // IsChanged names are skipped because the IsChanged setter above has already raised
            // them.
            if ((PropertyChanged != null)&& (!ViewModel.IsChangedProperty(propertyName)))
            {
                // Count and Items[] are raised on every collection change and are not logged.
                bool needLogging = (propertyName != "Count") && (propertyName != "Items[]");

                if (needLogging)
                {
                    if (propertyName != "Count")
                    {
                        LogPropertyChanging(propertyName);
                    }
                    else
                    {
                        LogPropertyChanging(propertyName + " = " + Count.ToString());
                    }

                }

                PropertyChanged (this, new PropertyChangedEventArgs(propertyName));

                if (needLogging)
                {
                    LogPropertyChanged(propertyName);
                }
            }
        }

        public virtual bool IsItemContainsFilter(ViewModelCollectionItem item)
        {
            // Uses the ContainsCaseInsensitive helper from TORMENEX.Common.
            return item.Description.ContainsCaseInsensitive(filter);
        }

        public void SetIsLoading(bool isLoading)
        {
            IsLoading = isLoading;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // While locked, the event is dropped for every listener, including this collection's
            // own handler.
            if (LockNotifyPropertyChanged)
            {
                return;
            }

            using (BlockReentrancy())
            {
                NotifyCollectionChangedEventHandler eventHandler = CollectionChanged;
                
                if (eventHandler == null)
                {
                    return;
                }

                foreach (NotifyCollectionChangedEventHandler nextHandler in eventHandler.GetInvocationList())
                {
                    DispatcherObject dispatcherObject = nextHandler.Target as DispatcherObject;

                    // Only listeners whose target is a DispatcherObject on another thread are
                    // marshalled, and only while a WPF Application exists. Invoke is synchronous
                    // at DataBind priority, so the loop waits for each one.
                    if ((dispatcherObject != null) && (!dispatcherObject.CheckAccess()) && IsApplicationRunning())
                    {
                        Stopwatch makeNotifyChangedEventStopwatch = new Stopwatch();
                        makeNotifyChangedEventStopwatch.Start();

                        dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, nextHandler, this, new object[] { e }); 

                        makeNotifyChangedEventStopwatch.Stop();
                    }
                    else
                    {
                        // Other listeners, including this collection's own handler, run on the
                        // calling thread.
                        nextHandler(this, e);
                    }
                }
            }
        }

        /// <summary>
        /// Apart from OnCollectionChanged, which so runs without PresentationFramework.
        /// </summary>
        private static bool IsApplicationRunning()
        {
            // Outside a running WPF Application, every listener is called directly.
            return Application.Current != null;
        }

        private void ViewModelCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SubscribeItemsOnChangedEvent(e.NewItems, e.OldItems);

            // A Move carries the same item as both new and old, so its subscription is added and
            // then removed, leaving it unchanged.
            if ((e.NewItems != null) || (e.OldItems != null) || (e.Action == NotifyCollectionChangedAction.Reset))
            {
                RaisePropertyChanged("Count");
                RaisePropertyChanged("Items[]");
            }
        }

        private void collectionItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any IsChanged notification from an item, even one reporting false, sets the
            // collection's IsChanged to true, unless that item's lock is set.
            if (!(sender as ViewModelCollectionItem).LockIsChangedPropertyModifyingAndEventRaisingForIt)
            {
                if (ViewModel.IsChangedProperty(e.PropertyName))
                {
                    RaisePropertyChanged(ViewModel.IsChangedPropertyName);
                }
            }
        }

        private bool OnIsItemContainsFilter(object item)
        {
            return IsItemContainsFilter(item as ViewModelCollectionItem);
        }

        private void NotifyAboutChangesOfItemsCountInCollection(Action<ViewModelCollection> collectionChanged, IList newItems, IList oldItems)
        {
            // Set true for the duration of the Reset and the optional callback, so listeners can
            // tell a bulk refill is in progress.
            IsNotifyAboutChanges = true;

            SubscribeItemsOnChangedEvent(newItems, oldItems);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

            if (collectionChanged != null)
            {
                collectionChanged(this);
            }

            IsNotifyAboutChanges = false;
        }

        private void SubscribeItemsOnChangedEvent(IList newItems, IList oldItems)
        {
            // The constructor turns this on. When it is off, no item's PropertyChanged reaches the
            // collection.
            if (ShouldSubscribeItemsOnChangedEvent)
            {
                if (newItems != null)
                {
                    foreach (object item in newItems)
                    {
                        (item as INotifyPropertyChanged).PropertyChanged += collectionItem_PropertyChanged;
                    }
                }

                if (oldItems != null)
                {
                    foreach (object item in oldItems)
                    {
                       (item as INotifyPropertyChanged).PropertyChanged -= collectionItem_PropertyChanged;
                    }
                }
            }
        }

        private void LogPropertyChanging(string propertyName)
        {
            // The current isChanged value is appended only for IsChanged property names.
            Log.Debug(String.Format("> PropertyChanging (Type: {0}, Property: {1}{2})", GetType().Name, propertyName, !ViewModel.IsChangedProperty(propertyName) ? "" : ", Value = " + isChanged.ToString()));
         }

        private void LogPropertyChanged(string propertyName)
        {
            Log.Debug(String.Format("> PropertyChanged (Type: {0}, Property: {1}{2})", GetType().Name, propertyName, !ViewModel.IsChangedProperty(propertyName) ? "" : ", Value = " + isChanged.ToString()));
        }

        private bool? isLoading;

        private int countOfFilteredItems;
        private bool isCountOfFilteredItemsInvalidated = true;
      
        private bool   isChanged;
        private string filter;
        private ICollectionView defaultView;
        private List<ViewModelCollectionItem> itemsBeforeUpdate;
    }
}
