/*
 * Image control showing a source image along with a localized status.
 */
using System.Windows.Media;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IStatusImage : IBaseControl
    {
        ImageSource Source { get; set; }
        Localizator.Object Status { set; }
    }
}
