/*
 * Label contract with write-only Localizator.Object text, a plain default text, a color-binding
 * flag and a wrapping mode.
 */
using static TORMENEX.GUI.Localizator;
using System.Windows;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface ILabel : IBaseControl
    {        
        Object Text { set; }
        string TextDefault { get; set; }

        bool BindColors { get; set; }

        TextWrapping TextWrapping { get; set; }
    }
}
