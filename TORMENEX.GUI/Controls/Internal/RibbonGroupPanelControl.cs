/*
 * Control whose content is a vertical StackPanel of ribbon items, kept in the order they are
 * added.
 */
using System.Windows;
using System.Windows.Controls;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls.Internal
{
    /// <summary>
    /// Small ribbon items stacked one above the other.
    /// </summary>
    public class RibbonGroupPanelControl : BaseControl, IRibbonGroupPanel
    {
        private readonly StackPanel panel = new StackPanel();

        public RibbonGroupPanelControl()
        {
            Content = panel;
        }

        public void AddRibbonItem(IRibbonItem ribbonItem)
        {
            // Items must be UIElements; the cast throws otherwise.
            panel.Children.Add((UIElement)ribbonItem);
        }
    }
}
