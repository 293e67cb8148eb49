/*
 * A selectable list entry that holds an ID, a localizable description and an arbitrary value. The
 * description is stored as a Localizator.Object and localized on each read. Assigning a string
 * replaces it with a constant and raises the Description change. Entries are compared by ID alone.
 */
using System;

using TORMENEX.GUI.Abstract;

namespace TORMENEX.GUI.ViewModels
{
    public class ViewModelCollectionItem : ViewModel
    {
        #region Description

        protected Localizator.Object descriptionObject;

        public string Description
        {
            get
            {
                return Localizator.Localizate(descriptionObject);
            }
            set
            {
                // Assigning text replaces any localizable object with a constant, so later reads
                // return this text.
                descriptionObject = Localizator.CreateConstantString(value);
                RaiseDescriptionChanged();
            }
        }

        #endregion

        /// <summary>
        /// The model the item shows, such as a domain model or its ID.
        /// </summary>
        public object Value { get; set; }

        public string ValueType { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                // Raised on every set, even when the value is unchanged.
                RaisePropertyChanged("IsSelected");
            }
        }

        private bool isSelected;

        #region Constructors

        public ViewModelCollectionItem()
        {
        }

        /// <summary>
        /// The cast picks the Localizator.Object overload, so the description starts as null.
        /// </summary>
        public ViewModelCollectionItem(string id)
            : this(id, (Localizator.Object)null)
        {
        }

        public ViewModelCollectionItem(string id, string description)
            : this(id, Localizator.CreateConstantString(description))
        {
        }

        public ViewModelCollectionItem(string id, Localizator.Object descriptionObject)
        {
            this.ID = id;
            this.descriptionObject = descriptionObject;
        }

        #endregion

        #region Events

        public void RaiseDescriptionChanged()
        {
            RaisePropertyChanged("Description");
        }

        #endregion

        #region Class functions

        public static bool IsEqual(IViewModel viewModel1, IViewModel viewModel2)
        {
            // Only the IDs are compared, and both arguments are dereferenced, so neither may be
            // null.
            return TORMENEX.Common.ObjectID.IsEqual(viewModel1.ID, viewModel2.ID);
        }

        #endregion

        #region Override functions

        public override String ToString()
        {
            // A null description yields an empty string rather than null.
            if (this.Description == null)
                return "";

            return this.Description;
        }

        #endregion
    }
}
