/*
 * Callback signature carrying the control whose filter changed and the filter text.
 */
namespace TORMENEX.GUI.Controls
{
    public delegate void FilterChangedHandler(BaseControl sender, string filter);
}
