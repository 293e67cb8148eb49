/*
 * User control whose title sets a localized caption text and image, and whose items panel collects
 * the ribbon items shown when it drops down.
 */
using System.Windows;
using System.Windows.Controls;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls.Internal
{
    /// <summary>
    /// A ribbon button that drops down a list of ribbon items, ContentWidth wide.
    /// </summary>
    public partial class RibbonDropDownButtonControl : BaseControl, IRibbonDropDownButton
    {
        public RibbonDropDownButtonControl()
        {
            InitializeComponent();
        }

        public Localizator.Object Title
        {
            set { Localizator.Localizate(text, TextBlock.TextProperty, image, Image.SourceProperty, value); }
        }

        public double ContentWidth
        {
            get { return itemsPanel.Width; }
            // ContentWidth is the items panel's own Width, so a NaN there leaves the panel sized
            // to its content.
            set { itemsPanel.Width = value; }
        }

        public void AddRibbonItem(IRibbonItem ribbonItem)
        {
            // The cast expects every ribbon item to be a WPF UIElement; any other implementation
            // throws an InvalidCastException.
            itemsPanel.Children.Add((UIElement)ribbonItem);
        }
    }
}
