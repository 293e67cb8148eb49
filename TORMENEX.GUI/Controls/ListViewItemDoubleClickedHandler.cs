/*
 * Callback given the list item container that was double-clicked.
 */
using System.Windows.Controls;

namespace TORMENEX.GUI.Controls
{
    public delegate void ListViewItemDoubleClickedHandler(ListViewItem item);
}
