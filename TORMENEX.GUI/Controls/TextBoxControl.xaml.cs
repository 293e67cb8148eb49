/*
 * Wraps an inner WPF text box behind dependency properties for its text and read-only state. Focus
 * is passed on to the inner box, and its text-changed events are raised again with this control as
 * the sender.
 */
using System.Windows;
using TORMENEX.GUI.Controls.Interfaces;
using System.Windows.Controls;

namespace TORMENEX.GUI.Controls
{
    public partial class TextBoxControl : BaseControl, ITextBox
    {
        /// <summary>
        /// Defaults to false, so the box is editable unless this is set.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(
                "IsReadOnly", typeof(bool), typeof(TextBoxControl), new PropertyMetadata( false ) );

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBoxControl));

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public event TextChangedEventHandler TextChanged;

        public TextBoxControl()
        {
            InitializeComponent();
            // Focus that lands on the wrapper is moved to the inner box, so typing reaches the
            // text.
            GotFocus += new RoutedEventHandler(TextBoxControl_GotFocus);
        }

        void TextBoxControl_GotFocus(object sender, RoutedEventArgs e)
        {
            innerTextBox.Focus();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private void innerTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Nothing is raised when no handler is subscribed, and subscribers see this control as
            // the sender instead of the inner box.
            if (TextChanged != null)
                TextChanged(this, e);
        }
    }
}
