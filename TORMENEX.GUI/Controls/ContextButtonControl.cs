namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// The per-item button of list and tile templates.
    /// </summary>
    public class ContextButtonControl : ButtonControl
    {
    }
}
