/*
 * Modal dialog window that hosts any content in EmbeddedControl above an optional row of buttons.
 * The short constructor uses OK and Cancel captions and leaves out No; the full one localizes all
 * three captions and collapses No when its title is null.
 */
using System.Windows;
using System.Windows.Controls;

namespace TORMENEX.GUI.Forms
{
    /// <summary>
    /// A modal frame around EmbeddedControl with OK, No and Cancel: OK gives DialogResult true, No
    /// and Cancel false. No shows only when it has a title.
    /// </summary>
    public partial class DialogWindow : Window
    {
        public DialogWindow(bool showButtons, bool isResizable)
            : this(showButtons, Localizator.CreateString("OK"), null, Localizator.CreateString("Cancel"), isResizable)
        {
        }

        public DialogWindow(bool showButtons, Localizator.Object okButtonTitle, Localizator.Object noButtonTitle,
            Localizator.Object cancelButtonTitle, bool isResizable)
        {
            InitializeComponent();
            buttonsPanel.Visibility = showButtons ? Visibility.Visible : Visibility.Collapsed;
            // NoResize also takes the minimize and maximize buttons off the window frame.
            ResizeMode = isResizable ? ResizeMode.CanResize : ResizeMode.NoResize;
            Localizator.Localizate(btnOK, ContentControl.ContentProperty, okButtonTitle);
            Localizator.Localizate(btnNo, ContentControl.ContentProperty, noButtonTitle);
            Localizator.Localizate(btnCancel, ContentControl.ContentProperty, cancelButtonTitle);
            if (noButtonTitle == null)
                btnNo.Visibility = Visibility.Collapsed;
        }

        public object EmbeddedControl
        {
            get { return embeddedContent.Content; }
            set { embeddedContent.Content = value; }
        }

        public void HideCancelButton()
        {
            btnCancel.Visibility = Visibility.Collapsed;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it, and ShowDialog
            // then returns true.
            DialogResult = true;
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            // No closes the dialog with false as its result.
            DialogResult = false;
        }
    }
}
