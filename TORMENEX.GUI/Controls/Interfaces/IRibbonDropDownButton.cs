/*
 * Ribbon drop-down button holding other ribbon items in a list ContentWidth wide.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IRibbonDropDownButton : IRibbonItem
    {
        Localizator.Object Title { set; }
        double ContentWidth { get; set; }

        void AddRibbonItem(IRibbonItem ribbonItem);
    }
}
