/*
 * Builds a WPF menu from item wrappers. The Create methods return wrappers with their localized
 * text already set, and AddMenuItem unwraps each wrapper into the inner menu.
 */
using TORMENEX.GUI.Controls.Interfaces;
using TORMENEX.GUI.Controls.Internal;
using System.Windows;

namespace TORMENEX.GUI.Controls
{
    public partial class MenuControl : BaseControl, IMenu
    {
        public MenuControl()
        {
            this.InitializeComponent();
        }

        public void AddMenuItem(IMenuItem menuItem)
        {
            if (menuItem is MenuItemControl)
            {
                // The menu holds the wrapper's WPF element from Control, not the wrapper itself.
                this.innerMenu.Items.Add((menuItem as MenuItemControl).Control);
            }
            else
            {
                this.innerMenu.Items.Add((menuItem as MenuGroupItemControl).Control);
            }
        }

        public IMenuItem CreateMenuItem(Localizator.Object text)
        {
            var menuControl = new MenuItemControl();
            // The text is set before the item is returned, but the item stays detached until it is
            // passed to AddMenuItem.
            menuControl.Text = text;
            return menuControl;
        }

        public IMenuItemCheckBox CreateMenuItemCheckBox(Localizator.Object text)
        {
            var menuControl = new MenuItemCheckBoxControl();
            menuControl.Text = text;
            return menuControl;
        }

        public IMenuGroupItem CreateMenuGroupItem(Localizator.Object text)
        {
            var menuControl = new MenuGroupItemControl();
            menuControl.Text = text;
            return menuControl;
        }
    }
}
