using System.Windows.Controls;

namespace TORMENEX.GUI.Controls.Internal
{
    /// <summary>
    /// The radio button inside RadioButtonControl. Since .NET 4 a radio button unchecked by another of
    /// its group keeps its IsChecked binding, so nothing needs changing here.
    /// </summary>
    public class RadioButtonExtended : RadioButton
    {
    }
}
