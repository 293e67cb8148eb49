/*
 * List view contract with a mode, a column list, a tile item template and column factories. One
 * CreateColumn overload takes a path string, and the other renders cells from a DataTemplate.
 * CreateColumns and SetFixedColumnWidth then act on the columns.
 */
using static TORMENEX.GUI.Localizator;
using System.Collections.Generic;
using System.Windows;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IListView : IBaseControl
    {
        ListViewMode Mode { get; set; }
        List<IListViewColumn> Columns { get; }

        DataTemplate TileViewItemDataTemplate { set; }

        IListViewColumn CreateColumn(Object title, string path, double width, double minWidth, double maxWidth);

        IListViewColumn CreateColumn(Object title, double width, double minWidth, double maxWidth, DataTemplate dataTemplate);

        void CreateColumns();
        void SetFixedColumnWidth(IListViewColumn column, int newWidth);
    }
}
