/*
 * Ribbon group built on a WPF ToolBar that is created and styled in the constructor. AddRibbonItem
 * puts items straight into that toolbar. NativeControl hands the toolbar out and copies this
 * control's Name onto it on each read.
 */
using TORMENEX.GUI.Controls.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TORMENEX.GUI.Controls.Internal
{
    /// <summary>
    /// Interaction logic for RibbonGroupControl.xaml
    /// </summary>
    public partial class RibbonGroupControl : BaseControl, IRibbonGroup
    {
        private ToolBar _nativeControl;

        public RibbonGroupControl()
        {
            this.InitializeComponent();

            _nativeControl = new ToolBar();
            _nativeControl.Style = this.FindResource("BaseBar") as Style;

            // Tab moves on past the toolbar's edges instead of cycling, and the toolbar is not its
            // own focus scope, so focus inside it counts as window focus.
            KeyboardNavigation.SetTabNavigation(_nativeControl, KeyboardNavigationMode.Continue);
            FocusManager.SetIsFocusScope(_nativeControl, false);
        }
        

        #region IRibbonGroup Members

        public object NativeControl 
        { 
            get
            {
                if (_nativeControl != null)
                    _nativeControl.Name = this.Name;
                return _nativeControl; 
            }
            private set
            {
                // A value that is not a ToolBar becomes null here.
                _nativeControl = value as ToolBar; 
            }
        }
        #endregion

        #region IRibbonGroup Members

        public void AddRibbonItem(IRibbonItem ribbonItem)
        {
            _nativeControl.Items.Add(ribbonItem);
        }

        #endregion
    }
}
