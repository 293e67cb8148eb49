/*
 * Holds a selected item and its index for binding and raises a notification for each. Setting the
 * index to -1 also resets Item to default(T), while any other index leaves Item untouched.
 */
using TORMENEX.GUI.Abstract;

namespace TORMENEX.GUI.ViewModels
{
   public class SelectedObjectViewModel<T> : ViewModel
   {
      public T Item
      {
         get
         {
            return item;
         }
         set
         {
            item = value;
            RaisePropertyChanged("Item");
         }
      }

      public int ItemIndex
      {
         get
         {
            return itemIndex;
         }
         set
         {
            itemIndex = value;

            if (itemIndex == -1)
            {
               Item = default(T);
            }

            RaisePropertyChanged("ItemIndex");
         }
      }

      private T item;
      /// <summary>
      /// Starts at -1, meaning nothing is selected.
      /// </summary>
      private int itemIndex = -1;
   }
}
