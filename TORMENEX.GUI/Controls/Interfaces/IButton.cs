/*
 * Button contract with a write-only Localizator.Object title, a bound command and parameter, image
 * and text visibility switches, and a Click event.
 */
using static TORMENEX.GUI.Localizator;
using System;
using System.Windows.Input;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IButton : IBaseControl
    {
        Localizator.Object Title { set; }
        ICommand Command { get; set; }
        object CommandParameter { get; set; }

        bool ImageVisible { get; set; }
        bool TextVisible { get; set; }

        event EventHandler Click;
    }
}
