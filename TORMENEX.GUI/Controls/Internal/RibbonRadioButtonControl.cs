/*
 * RadioButtonControl exposed as a ribbon radio button, unchanged.
 */
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls.Internal
{
    public class RibbonRadioButtonControl : RadioButtonControl, IRibbonRadioButton
    {
    }
}
