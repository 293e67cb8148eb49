/*
 * Hosts child elements in an inner panel, taking them as object and converting each to UIElement
 * before adding it.
 */
using TORMENEX.GUI.Controls.Interfaces;
using System.Windows;

namespace TORMENEX.GUI.Controls
{
    public partial class PanelControl : BaseControl, IPanel
    {
        public PanelControl()
        {
            this.InitializeComponent();
        }

        public void AddChildControl(object control)
        {
            this.innerPanel.Children.Add(control as UIElement);
        }
    }
}
