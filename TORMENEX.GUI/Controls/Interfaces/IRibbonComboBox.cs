/*
 * Combo box usable as a ribbon item, combining IComboBox with IRibbonItem.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IRibbonComboBox : IComboBox, IRibbonItem
    {
    }
}
