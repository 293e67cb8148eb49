/*
 * Wraps a WPF group box whose header text is set through Localizator and whose inner panel
 * receives child elements added from outside.
 */
using TORMENEX.GUI.Controls.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace TORMENEX.GUI.Controls
{
    public partial class GroupBoxControl : BaseControl, IGroupBox
    {
        public GroupBoxControl()
        {
            this.InitializeComponent();
        }

        public Localizator.Object Title
        {
            // Write-only, and the header is applied by Localizator rather than assigned directly.
            set { Localizator.Localizate(innerGroupBox, GroupBox.HeaderProperty, value); }
        }

        public void AddChildControl(object control)
        {
            this.innerPanel.Children.Add(control as UIElement);
        }
    }
}
