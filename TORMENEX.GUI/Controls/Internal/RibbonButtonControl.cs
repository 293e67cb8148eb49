/*
 * ButtonControl exposed as a ribbon button, with no added behaviour.
 */
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls.Internal
{
    public class RibbonButtonControl : ButtonControl, IRibbonButton
    {
    }
}
