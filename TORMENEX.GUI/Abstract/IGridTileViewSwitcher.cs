/*
 * Exposes a single settable ShowTiles flag for switching a view's display.
 */
namespace TORMENEX.GUI.Abstract
{
    public interface IGridTileViewSwitcher
    {        
        bool ShowTiles { get; set; }
    }
}
