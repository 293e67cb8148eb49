using System;
using System.Linq;
using TORMENEX.Common;
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.Common;
using TORMENEX.GUI.ViewModels.Abstract;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.VideoDownloader.API;
using TORMENEX.VideoDownloader.API.Common;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.GUI;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.DomainModels.Common;
using TORMENEX.Validations;
using TORMENEX.VideoDownloader.Model.Entities.Common;
using TORMENEX.VideoDownloader.Common;

namespace TORMENEX.VideoDownloader.Abstract
{
    public abstract class BasePresenter
    {
        protected BusinessLogic businessLogic { get; private set; }
        public IView View { get; protected set; }

        #region Constructors

        public BasePresenter(BusinessLogic businessLogic, IViewsFactory viewsFactory)
        {
            this.businessLogic = businessLogic;
        }

        #endregion

        #region Static Methods

        public static void FillViewModelCollection<T>(
            ViewModelCollection viewModelCollection, BaseDomainModelIDCollection modelIDCollection,
            BaseDomainModelIDHash<T> modelIDHash) where T : BaseDomainModelCollectionItem
        {
            // With a null converter, every caption is just the item ID.
            FillViewModelCollection(viewModelCollection, modelIDCollection, modelIDHash, null);
        }

        public static void FillViewModelCollection<T>(
            ViewModelCollection viewModelCollection, BaseDomainModelIDCollection modelIDCollection,
            BaseDomainModelIDHash<T> modelIDHash, Func<string, string> descriptionConverter) where T : BaseDomainModelCollectionItem
        {
            // Changes are batched, and EndUpdate runs in finally so the batch is closed even when
            // a lookup or converter throws.
            viewModelCollection.BeginUpdate();
            try
            {
                foreach (var id in modelIDCollection)
                {
                    BaseDomainModelCollectionItem item = modelIDHash[id];

                    // This matches the last entry with the ID, while
                    // FindViewModelCollectionItemByID returns the first.
                    ViewModelCollectionItem viewItem = viewModelCollection.LastOrDefault(i => i.Value.ID == id);

                    //update or add new item
                    if (viewItem != null)
                    {
                        // The existing entry keeps its position and only its value is replaced.
                        viewItem.Value = item;
                    }
                    else
                    {
                        viewItem = CreateViewModelCollectionItem(item);

                        viewModelCollection.Add(viewItem);
                    }

                    // Without a converter the caption is the raw ID.
                    if (descriptionConverter != null)
                        viewItem.Description = descriptionConverter(viewItem.Value.ID);
                    else
                        viewItem.Description = viewItem.Value.ID;
                }

                //Repeat if viewlist has more then models in modelIDCollection
                if (viewModelCollection.Count > modelIDCollection.Count)
                {
                    // The size matches the number of stale entries only when each ID appears once
                    // in both lists, since every model ID has a view entry after the loop above.
                    var intarray = new int[viewModelCollection.Count - modelIDCollection.Count];
                    int i = 0;

                    for (var index = 0; index < viewModelCollection.Count; index++)
                    {
                        if (modelIDCollection.Contains(viewModelCollection[index].Value.ID)) continue;
                        intarray[i] = index;
                        i++;
                    }

                    for (var index = 0; index < intarray.Count(); index++)
                    {
                        // Indices were collected in ascending order, and each removal shifts later
                        // entries down by one, so subtracting the count already removed keeps the
                        // targets right: stale 1, 3, 4 become RemoveAt(1), RemoveAt(2),
                        // RemoveAt(2).
                        viewModelCollection.RemoveAt(intarray[index] - index);
                    }
                }
            }
            finally
            {
                viewModelCollection.EndUpdate();
            }
        }

        public static ViewModelCollectionItem FindByID(ViewModelCollection viewModelCollection, BaseDomainModelCollectionItem item)
        {
            return FindViewModelCollectionItemByID(viewModelCollection, item.ID);
        }

        public static ViewModelCollectionItem FindViewModelCollectionItemByID(ViewModelCollection viewModelCollection, string itemID)
        {
            return viewModelCollection.FirstOrDefault(i => i.Value.ID == itemID);
        }

        /// <summary>
        /// The checks run in order and the first match wins; unmatched items are tagged with their
        /// runtime type name.
        /// </summary>
        public static ViewModelCollectionItem CreateViewModelCollectionItem(BaseDomainModelCollectionItem item)
        {
            string valueType;

            if (item is IDownloadControlInfo)
            {
                valueType = StaticValuesGUI.TypeDownloadFile;
            }
            else if (item is BrowserCookiePackageH9)    
            {
                valueType = StaticValuesGUI.TypeBrowserCookiePackage;
            }
            else if (item is BrowserCookieTypeH2)
            {
                valueType = StaticValuesGUI.TypeBrowserCookieType;
            }
            else if(item is ProcessingFileStructureCodeH4)
            {
                valueType = StaticValuesGUI.TypeFileStructure;
            }
            else if (item is WebPageViewModeH7)
            {
                valueType = StaticValuesGUI.TypeBrowserCookieViewMode;
            }
            else
            {
                valueType = item.GetType().Name;
            }

            return new ViewModelCollectionItem
            {
                Value = item,
                ValueType = valueType
            };
        }
        #endregion
    } 
}
