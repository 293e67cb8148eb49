/*
 * Base for presenters. It holds the business logic and a views factory given at construction,
 * reaches the downloads and settings modules through that logic, and builds a view over a view
 * model. Its static helpers keep a ViewModelCollection in step with a list of domain IDs. They
 * match view items to models by the ID of the model each item wraps. They update or add items in
 * ID order, then drop any item whose ID is no longer listed.
 */
using Ninject;
using System;
using System.Linq;
using TORMENEX.Common;
using TORMENEX.GUI.Abstract;
using TORMENEX.Model.DomainModels.Abstract;
using TORMENEX.VideoDownloader.BLL;
using TORMENEX.VideoDownloader.BLL.Modules;
using TORMENEX.GUI.ViewModels;
using TORMENEX.Model.DomainModels.Common;

namespace TORMENEX.VideoDownloader.Abstract
{
    public abstract class BasePresenter
    {
        /// <summary>
        /// This is set only by the constructor; the downloads and settings module properties read
        /// through it on every access.
        /// </summary>
        protected BusinessLogic businessLogic { get; private set; }
        public IView View { get; protected set; }

        /// <summary>
        /// The program's one kernel, which holds the single view models and presenters.
        /// </summary>
        protected IKernel kernel
        {
            get { return Connector.Kernel; }
        }

        protected ProcessingFileModule downloadsModule
        {
            get { return businessLogic.DownloadsModule; }
        }

        protected SettingsModule settingsModule
        {
            get { return businessLogic.SettingsModule; }
        }

        private readonly IViewsFactory viewsFactory;

        #region Constructors

        public BasePresenter(BusinessLogic businessLogic, IViewsFactory viewsFactory)
        {
            this.businessLogic = businessLogic;
            this.viewsFactory = viewsFactory;
        }

        #endregion

        /// <summary>
        /// Builds the named view over the view model; the view reads the model's commands when it
        /// is given the model, so they are set before this.
        /// </summary>
        protected IView CreateView(string viewName, IViewModel viewModel)
        {
            // Each call replaces the view stored in View, so the presenter keeps only the most
            // recently created view.
            View = viewsFactory.CreateView(viewName);
            View.ViewModel = viewModel;
            return View;
        }

        #region Static Methods

        public static void FillViewModelCollection<T>(
            ViewModelCollection viewModelCollection, BaseDomainModelIDCollection modelIDCollection,
            BaseDomainModelIDHash<T> modelIDHash) where T : BaseDomainModelCollectionItem
        {
            FillViewModelCollection(viewModelCollection, modelIDCollection, modelIDHash, null);
        }

        public static void FillViewModelCollection<T>(
            ViewModelCollection viewModelCollection, BaseDomainModelIDCollection modelIDCollection,
            BaseDomainModelIDHash<T> modelIDHash, Func<string, string> descriptionConverter) where T : BaseDomainModelCollectionItem
        {
            // The whole refresh runs between BeginUpdate and EndUpdate, and EndUpdate sits in
            // finally so the collection leaves update mode even when a lookup or the converter
            // throws.
            viewModelCollection.BeginUpdate();
            try
            {
                foreach (var id in modelIDCollection.IDs)
                {
                    BaseDomainModelCollectionItem item = modelIDHash.GetModelByID(id);

                    // Matching goes by the wrapped model's ID; if several items share an ID, the
                    // last of them is the one updated.
                    ViewModelCollectionItem viewItem = viewModelCollection.LastOrDefault(i => ValueID(i) == id);

                    //update or add new item
                    if (viewItem != null)
                    {
                        viewItem.Value = item;
                    }
                    else
                    {
                        viewItem = CreateViewModelCollectionItem(item);

                        viewModelCollection.Add(viewItem);
                    }

                    // The description is always built from the item's ID, passed through the
                    // converter when one is given and used as is otherwise.
                    if (descriptionConverter != null)
                        viewItem.Description = descriptionConverter(ValueID(viewItem));
                    else
                        viewItem.Description = ValueID(viewItem);
                }

                //Repeat if viewlist has more then models in modelIDCollection
                if (viewModelCollection.Count > modelIDCollection.IDs.Count)
                {
                    // There is one slot per surplus item, and indices of items whose ID is absent
                    // from the list are stored in ascending order.
                    var staleIndices = new int[viewModelCollection.Count - modelIDCollection.IDs.Count];
                    int i = 0;

                    for (var index = 0; index < viewModelCollection.Count; index++)
                    {
                        if (modelIDCollection.Contains(ValueID(viewModelCollection[index]))) continue;
                        staleIndices[i] = index;
                        i++;
                    }

                    for (var index = 0; index < staleIndices.Count(); index++)
                    {
                        // Each earlier removal shifts later items down by one, so the stored index
                        // is reduced by the number already removed: stale indices 1 and 3 become
                        // RemoveAt(1) and then RemoveAt(2).
                        viewModelCollection.RemoveAt(staleIndices[index] - index);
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
            // Unlike the fill loop, this lookup returns the first item whose ID matches.
            return viewModelCollection.FirstOrDefault(i => ValueID(i) == itemID);
        }

        /// <summary>
        /// Items are tagged with the runtime type name of their model.
        /// </summary>
        public static ViewModelCollectionItem CreateViewModelCollectionItem(BaseDomainModelCollectionItem item)
        {
            return new ViewModelCollectionItem
            {
                Value = item,
                ValueType = item.GetType().Name
            };
        }

        private static string ValueID(ViewModelCollectionItem viewItem)
        {
            // Every item's Value must be a BaseDomainModel; any other non-null value makes this
            // cast throw.
            return ((BaseDomainModel)viewItem.Value).ID;
        }
        #endregion
    } 
}
