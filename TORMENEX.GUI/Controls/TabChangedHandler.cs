/*
 * Handler for tab changes, given the sender and the tab's name.
 */
namespace TORMENEX.GUI.Controls
{
    public delegate void TabChangedHandler(object sender, string tabName);
}
