/*
 * Marker interface for group menu items; it adds nothing to IMenuItem.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IMenuGroupItem : IMenuItem
    {
    }
}
