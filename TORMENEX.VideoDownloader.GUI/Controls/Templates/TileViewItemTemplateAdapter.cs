using System.Windows;
using System.Windows.Controls;
using TORMENEX.GUI;

namespace TORMENEX.VideoDownloader.GUI.Controls.Templates
{
    public sealed partial class TileViewItemTemplateAdapter
    {
        #region Constructors
        #endregion
    }
}
