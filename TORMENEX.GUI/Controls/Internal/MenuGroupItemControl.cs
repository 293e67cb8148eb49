using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls.Internal
{
    /// <summary>
    /// A menu item that opens a submenu.
    /// </summary>
    public class MenuGroupItemControl : MenuItemControl, IMenuGroupItem
    {
    }
}
