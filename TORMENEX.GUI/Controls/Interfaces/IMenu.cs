/*
 * Menu control that creates plain, checkable or group items from localized text and adds them to
 * itself.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IMenu : IBaseControl
    {
        void AddMenuItem(IMenuItem menuItem);
        IMenuItem CreateMenuItem(Localizator.Object text);
        IMenuItemCheckBox CreateMenuItemCheckBox(Localizator.Object text);
        IMenuGroupItem CreateMenuGroupItem(Localizator.Object text);
    }
}
