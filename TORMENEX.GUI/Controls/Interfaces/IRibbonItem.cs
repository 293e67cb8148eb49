namespace TORMENEX.GUI.Controls.Interfaces
{
    /// <summary>
    /// Anything a ribbon group or drop-down can hold.
    /// </summary>
    public interface IRibbonItem : IBaseControl
    {
    }
}
