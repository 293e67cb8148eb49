/*
 * Wraps one WPF MenuItem, created in the constructor and never replaced; setting Text localizes
 * the item's header through Localizator.
 */
using System.Windows.Controls;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls.Internal
{
    /// <summary>
    /// Holds the WPF menu item that MenuControl shows.
    /// </summary>
    public class MenuItemControl : IMenuItem
    {
        public MenuItemControl()
        {
            Control = new MenuItem();
        }

        public MenuItem Control { get; private set; }

        public Localizator.Object Text
        {
            set { Localizator.Localizate(Control, HeaderedItemsControl.HeaderProperty, value); }
        }
    }
}
