/*
 * One list-view column: its header title, a bound member path or a cell template, its width limits
 * and a resize event, which ListViewControl.CreateColumns turns into a grid column.
 */
using System;
using System.Windows;

namespace TORMENEX.GUI.Controls.Interfaces
{
    public interface IListViewColumn
    {
        Localizator.Object Title { get; set; }
        string DisplayMemberPath { get; set; }
        double Width { get; set; }
        double MinWidth { get; set; }
        double MaxWidth { get; set; }
        DataTemplate Template { get; set; }

        event Action<IListViewColumn> ColumnResized;

        void AskNewMinAndMaxWidth();
    }
}
