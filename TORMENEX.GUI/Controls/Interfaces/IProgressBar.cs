/*
 * Progress bar with a localized title and a value between MinValue and MaxValue.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IProgressBar : IBaseControl
    {
        Localizator.Object Title { set; }
        double MinValue { get; set; }
        double Value { get; set; }
        double MaxValue { get; set; }
    }
}
