/*
 * ListView view for tile mode. ItemWidth and ItemHeight are dependency properties that
 * CreateItemsPanel binds onto a WrapPanel template, so items wrap in cells of a fixed size, and
 * later changes to either size also reach panels already created.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// The tile view of ListViewControl: items wrap in cells of ItemWidth x ItemHeight.
    /// </summary>
    public class TileView : ViewBase
    {
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register("ItemWidth", typeof(double), typeof(TileView), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register("ItemHeight", typeof(double), typeof(TileView), new PropertyMetadata(double.NaN));

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        internal ItemsPanelTemplate CreateItemsPanel()
        {
            var panel = new FrameworkElementFactory(typeof(WrapPanel));
            // The panel binds to this TileView as its source instead of copying the values, so
            // every panel made from the template stays in step with it.
            panel.SetBinding(WrapPanel.ItemWidthProperty, new Binding("ItemWidth") { Source = this });
            panel.SetBinding(WrapPanel.ItemHeightProperty, new Binding("ItemHeight") { Source = this });
            return new ItemsPanelTemplate(panel);
        }
    }
}
