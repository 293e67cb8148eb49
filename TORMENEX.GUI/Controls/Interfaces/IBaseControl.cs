/*
 * Shared layout and interaction properties for control interfaces: read-only state, size, tab
 * order and margin.
 */
using System.Windows;
using System.Windows.Controls;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IBaseControl
    {
        bool IsReadOnly { get; set; }

        double Width { get; set; }

        double Height { get; set; }

        int TabIndex { get; set; }

        Thickness Margin { get; set; }
    }
}
