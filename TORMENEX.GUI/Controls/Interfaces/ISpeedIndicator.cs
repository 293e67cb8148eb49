/*
 * Control showing an optional integer speed.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface ISpeedIndicator : IBaseControl
    {
        int? Speed { get; set; }
    }
}
