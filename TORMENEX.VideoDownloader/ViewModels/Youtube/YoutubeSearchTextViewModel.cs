/*
 * Holds the search box state: the typed text, the chosen suggestion and its index, focus and
 * visibility. Its static helpers let listeners tell a Text change from a SelectedItem change by
 * property name.
 */
using TORMENEX.GUI.Abstract;
using TORMENEX.GUI.ViewModels;
using TORMENEX.VideoDownloader.Abstract;

namespace TORMENEX.VideoDownloader.ViewModels.Youtube
{
    public class YoutubeSearchTextViewModel : ViewModel, IText
    {
        private ViewModelCollectionItem selectedItem;
        private object selectedIndex;
        private string text;
        private bool isFocused;
        private bool isVisible;

        public YoutubeSearchTextViewModel()
        {
        }

        public YoutubeSearchTextViewModel(string description)
        {
            this.text = description;
        }

        public ViewModelCollectionItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gives the selected item's Value only when it is a string, otherwise null; for example, a
        /// Value of 5 yields null.
        /// </summary>
        public string SelectedItemIDValue => SelectedItem?.Value is string ? (SelectedItem?.Value as string) : null;

        public object SelectedIndex
        {
            get { return selectedIndex; }
            set { selectedIndex = value; OnPropertyChanged(); }
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting IsFocused raises no change notification, so a view bound to it is not told when
        /// code sets it.
        /// </summary>
        public bool IsFocused
        {
            get { return isFocused; }
            set { isFocused = value; }
        }

        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Compares against nameof, so renaming the property keeps these checks right.
        /// </summary>
        public static bool IsPropertyText(string propertyName) => propertyName == nameof(Text);
        public static bool IsPropertySelectedItem(string propertyName) => propertyName == nameof(SelectedItem);
    }
}
