/*
 * Holds one list-view column's title, binding path, width limits and template as plain
 * auto-properties, with no check tying Width to MinWidth or MaxWidth, and raises ColumnResized
 * when asked.
 */
using System;
using System.Windows;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    class ListViewColumn : IListViewColumn
    {
        #region IListViewColumn Members

        public Localizator.Object Title
        {
            get;
            set;
        }

        public string DisplayMemberPath
        {
            get;
            set;
        }

        public double Width
        {
            get;
            set;
        }

        public double MinWidth
        {
            get;
            set;
        }

        public double MaxWidth
        {
            get;
            set;
        }

        public DataTemplate Template
        {
            get;
            set;
        }

        public event Action<IListViewColumn> ColumnResized;

        /// <summary>
        /// Only raises ColumnResized with this column as its argument and changes no width itself;
        /// with no subscriber attached, the call does nothing.
        /// </summary>
        public void AskNewMinAndMaxWidth()
        {
            if (ColumnResized != null)
            {
                ColumnResized(this);
            }
        }

        #endregion
    }
}
