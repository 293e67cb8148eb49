/*
 * Radio button usable as a ribbon item; it adds no members.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IRibbonRadioButton : IRadioButton, IRibbonItem
    {
    }
}
