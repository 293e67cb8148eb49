/*
 * Display modes of ListViewControl: a grid of columns or wrapped tiles.
 */
namespace TORMENEX.GUI.Controls.Interfaces
{
    public enum ListViewMode
    {
        GridView,
        TileView
    }
}
