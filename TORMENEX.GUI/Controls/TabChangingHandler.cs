namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// tabName is the tab being left; a handler that leaves accept false keeps it selected.
    /// </summary>
    public delegate void TabChangingHandler(object sender, string tabName, ref bool accept);
}
