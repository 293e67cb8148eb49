using System;
using System.Windows;
using System.Windows.Controls;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Code-only root of the library's controls. It merges the library's styles into its resources,
    /// so FindResource and the controls' implicit styles reach them.
    /// </summary>
    public class BaseControl : UserControl, IBaseControl
    {
        private static ResourceDictionary styles;

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(BaseControl), new PropertyMetadata(false));

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public BaseControl()
        {
            if (styles == null)
                styles = new ResourceDictionary { Source = new Uri("/TORMENEX.GUI;component/Themes/Styles.xaml", UriKind.Relative) };
            Resources.MergedDictionaries.Add(styles);
        }
    }
}
