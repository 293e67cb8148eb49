/*
 * Radio button with localized text, a nullable checked state, a group name and a click event.
 */
using System;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IRadioButton : IBaseControl
    {
        Localizator.Object Text { get; set; }
        bool? IsChecked { get; set; }
        string GroupName { get; set; }

        event EventHandler OnClick;
    }
}
