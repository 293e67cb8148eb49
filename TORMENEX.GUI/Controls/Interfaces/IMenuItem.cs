/*
 * A menu entry with localized text, exposing the WPF MenuItem it wraps.
 */
using System.Windows.Controls;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IMenuItem
    {
        Localizator.Object Text { set; }
        MenuItem Control { get; }
    }
}
