/*
 * Button usable as a ribbon item, combining IButton with IRibbonItem.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IRibbonButton : IButton, IRibbonItem
    {
    }
}
