/*
 * Ribbon check box that can bind its checked state two-way to a property path in its data context.
 */
using System.Windows.Data;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls.Internal
{
    public class RibbonCheckBoxControl : CheckBoxControl, IRibbonCheckBox
    {
        public void BindCheckedToPropertyFromDataContext(string path)
        {
            SetBinding(IsCheckedProperty, new Binding(path) { Mode = BindingMode.TwoWay });
        }
    }
}
