/*
 * Control showing one image from its Source.
 */
using System.Windows.Media;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IThumbnail : IBaseControl
    {
        ImageSource Source { get; set; }
    }
}
