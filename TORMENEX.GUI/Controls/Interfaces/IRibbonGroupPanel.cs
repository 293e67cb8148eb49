/*
 * Ribbon item that holds other ribbon items, added one at a time.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IRibbonGroupPanel : IRibbonItem
    {
        void AddRibbonItem(IRibbonItem ribbonItem);
    }
}
