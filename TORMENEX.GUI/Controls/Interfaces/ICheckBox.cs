/*
 * Check box contract with write-only Title and IsRightCheckBox settings, checked state and a Click
 * event.
 */
using static TORMENEX.GUI.Localizator;
using System;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface ICheckBox : IBaseControl
    {
        Localizator.Object Title { set; }
        bool IsChecked { get; set; }
        bool IsRightCheckBox { set; }

        event EventHandler Click;
    }
}
