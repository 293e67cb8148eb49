using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// A combo box whose typed text is a filter: FilterChanged on each change, FilterConfirmKeyPressed
    /// on Enter. The search title shows before the box, the cancel title on a button that clears it.
    /// </summary>
    public class ComboBoxFilterControl : ComboBoxControl, IFilterable
    {
        public event FilterChangedHandler FilterChanged;
        public event FilterKeyPressedHandler FilterConfirmKeyPressed;

        public Localizator.Object SearchFilterTitle
        {
            get { return searchFilterTitle; }
            set
            {
                searchFilterTitle = value;
                Localizator.Localizate(searchImage, ToolTipProperty, searchImage, Image.SourceProperty, value);
                searchImage.Visibility = Visibility.Visible;
            }
        }

        public Localizator.Object SearchFilterCancelTitle
        {
            get { return searchFilterCancelTitle; }
            set
            {
                searchFilterCancelTitle = value;
                btnCancelFilter.Title = value;
                btnCancelFilter.Visibility = Visibility.Visible;
            }
        }

        public IEnumerable FilterItemsSource
        {
            get { return ItemsSource; }
            set { ItemsSource = value; }
        }

        /// <summary>
        /// True while no filter is typed; setting true clears it.
        /// </summary>
        public bool? IsEmptyFilter
        {
            get { return string.IsNullOrEmpty(Text); }
            set
            {
                if (value == true)
                    Text = string.Empty;
            }
        }

        protected override void OnTextChanged()
        {
            if (FilterChanged != null)
                FilterChanged(this, innerComboBox.Text);
        }

        protected override void OnConfirmKeyPressed(Key key)
        {
            if (FilterConfirmKeyPressed != null)
                FilterConfirmKeyPressed(this, key, innerComboBox.Text);
        }

        private Localizator.Object searchFilterTitle;
        private Localizator.Object searchFilterCancelTitle;
    }
}
