/*
 * Callback signature for a key pressed in a control's filter, carrying the key and the filter
 * text.
 */
using System.Windows.Input;

namespace TORMENEX.GUI.Controls
{
    public delegate void FilterKeyPressedHandler(BaseControl sender, Key key, string filter);
}
