/*
 * Menu item whose wrapped WPF MenuItem is made checkable when it is built.
 */
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls.Internal
{
    public class MenuItemCheckBoxControl : MenuItemControl, IMenuItemCheckBox
    {
        public MenuItemCheckBoxControl()
        {
            Control.IsCheckable = true;
        }
    }
}
