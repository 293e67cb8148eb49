/*
 * Text box exposing its text and the WPF text-changed event.
 */
using System.Windows.Controls;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface ITextBox : IBaseControl
    {
        string Text { get; set; }

        event TextChangedEventHandler TextChanged;
    }
}
