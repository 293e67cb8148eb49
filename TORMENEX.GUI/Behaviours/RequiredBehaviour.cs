/*
 * Defines an attached bool property IsRequired for WPF controls, with typed accessors for use from
 * XAML or code.
 */
using System.Windows;
using System.Windows.Controls;

namespace TORMENEX.GUI.Behaviours
{
    public static class RequiredBehaviour
    {
        /// <summary>
        /// Defaults to false, and the change callback has an empty body, so setting it only stores
        /// the value on the control.
        /// </summary>
        public static readonly DependencyProperty IsRequiredProperty = DependencyProperty.RegisterAttached("IsRequired", typeof(bool), typeof(RequiredBehaviour),
            new UIPropertyMetadata(false, (d, e) => 
            {
            }
        ));

        /// <summary>
        /// Takes Control, so these helpers only accept Control-derived elements.
        /// </summary>
        public static bool GetIsRequired(Control obj)
        { return (bool)obj.GetValue(IsRequiredProperty); }

        public static void SetIsRequired(Control obj, bool value)
        { obj.SetValue(IsRequiredProperty, value); }
    }
}
