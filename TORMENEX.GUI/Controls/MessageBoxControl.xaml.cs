using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System;

namespace TORMENEX.GUI.Controls
{
    public partial class MessageBoxControl : BaseControl
    {
        #region Properties

        /// <summary>
        /// Text, TextDefault and Image all start as null; Text is localized into the text block. Each name
        /// string must match the one screen layouts set.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(Localizator.Object), typeof(MessageBoxControl),
            new PropertyMetadata((d, e) => Localizator.Localizate((d as MessageBoxControl).innerText, TextBlock.TextProperty, e.NewValue as Localizator.Object)));

        public static readonly DependencyProperty TextDefaultProperty = DependencyProperty.Register("TextDefault", typeof(string), typeof(MessageBoxControl));

        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(BitmapImage), typeof(MessageBoxControl));

        #endregion
        public MessageBoxControl()
        {
            // Builds innerImage from the layout; it must run before any code uses it.
            InitializeComponent();
        }
    }
}
