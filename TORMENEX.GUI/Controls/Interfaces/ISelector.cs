/*
 * Selector control with a mode, a text and a list of items to choose from.
 */
using System.Collections;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface ISelector : IBaseControl
    {
        SelectorMode Mode { get; set; }
        string Text { get; set; }
        IEnumerable Items { get; set; }
    }
}
