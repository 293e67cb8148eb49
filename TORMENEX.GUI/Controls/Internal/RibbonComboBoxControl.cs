/*
 * ComboBoxControl exposed as a ribbon combo box, unchanged.
 */
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls.Internal
{
    public class RibbonComboBoxControl : ComboBoxControl, IRibbonComboBox
    {
    }
}
