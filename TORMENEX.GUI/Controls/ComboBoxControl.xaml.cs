/*
 * User control around an inner combo box, with a placeholder text block shown over it while it is
 * empty. ItemsSource, SelectedItem and Text are exposed as dependency properties, the last two
 * two-way by default. The placeholder's visibility is worked out again whenever the inner text
 * changes or IsVisibleVoidText is set. Subclasses react to typing through OnTextChanged and to
 * Enter through OnConfirmKeyPressed, and the cancel-filter button clears Text.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// A type-ahead combo box. The void text shows in the empty box while IsVisibleVoidText is set;
    /// HintText gives it a localized text.
    /// </summary>
    public partial class ComboBoxControl : BaseControl, IComboBox
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ComboBoxControl));

        /// <summary>
        /// Two-way by default, so a binding in markup writes the user's selection back to its
        /// source without a Mode being given.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(ComboBoxControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ComboBoxControl),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public ComboBoxControl()
        {
            InitializeComponent();
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public object SelectedIndex
        {
            get { return innerComboBox.SelectedIndex; }
            // The value is unboxed straight to int, so anything other than a boxed int throws an
            // InvalidCastException.
            set { innerComboBox.SelectedIndex = (int)value; }
        }

        public bool IsEditable
        {
            get { return innerComboBox.IsEditable; }
            set { innerComboBox.IsEditable = value; }
        }

        public Localizator.Object HintText
        {
            set
            {
                Localizator.Localizate(voidText, TextBlock.TextProperty, value);
                // Setting a hint also turns the placeholder on.
                IsVisibleVoidText = true;
            }
        }

        public string VoidText
        {
            get { return voidText.Text; }
            set { voidText.Text = value; }
        }

        public bool IsVisibleVoidText
        {
            get { return isVisibleVoidText; }
            set
            {
                isVisibleVoidText = value;
                ShowVoidText();
            }
        }

        /// <summary>
        /// Called on every change of the typed text.
        /// </summary>
        protected virtual void OnTextChanged()
        {
        }

        /// <summary>
        /// Called when Enter is pressed in the box.
        /// </summary>
        protected virtual void OnConfirmKeyPressed(Key key)
        {
        }

        private void ShowVoidText()
        {
            // Visible only while enabled and while the inner box's text is null or empty: typing
            // one character hides it, and deleting that character shows it again.
            voidText.Visibility = isVisibleVoidText && string.IsNullOrEmpty(innerComboBox.Text) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void innerComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            ShowVoidText();
            OnTextChanged();
        }

        private void innerComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter is passed on. As a preview handler, this sees the key before the inner
            // combo box handles it.
            if (e.Key == Key.Enter)
                OnConfirmKeyPressed(e.Key);
        }

        private void btnCancelFilter_Click(object sender, System.EventArgs e)
        {
            // Writes the Text dependency property; with its two-way default, the empty string also
            // goes to any bound source.
            Text = string.Empty;
        }

        private bool isVisibleVoidText;
    }
}
