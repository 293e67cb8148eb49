/*
 * Marker interface for checkable menu items; it adds nothing to IMenuItem.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IMenuItemCheckBox : IMenuItem
    {
    }
}
