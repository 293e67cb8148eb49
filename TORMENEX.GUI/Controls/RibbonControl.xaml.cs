/*
 * Builds ribbon widgets for callers that work only through interfaces. Each Create method makes a
 * concrete ribbon control, sets its name and its localized title or hint, attaches the supplied
 * callback and returns the control under its interface type. Groups are placed into the toolbar
 * tray by AddGroup, which takes the group's native toolbar and stretches it vertically. The
 * explicit IBaseControl members forward tab order and margin to the control's own inherited
 * properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using TORMENEX.GUI.Controls.Interfaces;
using TORMENEX.GUI.Controls.Internal;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Interaction logic for RibbonControl.xaml
    /// </summary>
    public partial class RibbonControl : BaseControl, IRibbon
    {
		public RibbonControl()
        {
            InitializeComponent();
            // Continue mode lets Tab leave the tray after its last toolbar and move on to the next
            // control, instead of stopping or cycling inside the tray.
            KeyboardNavigation.SetTabNavigation(toolBarTray, KeyboardNavigationMode.Continue);
        }

        public void AddGroup(IRibbonGroup group)
        {
            // The group's NativeControl is expected to be a WPF ToolBar, and that toolbar, not the
            // group object, is what the tray holds.
            System.Windows.Controls.ToolBar toolBar = (group.NativeControl as ToolBar);
            toolBar.VerticalAlignment = VerticalAlignment.Stretch;
            toolBarTray.ToolBars.Add(toolBar);
        }

        public IRibbonButton CreateButton(string name, Localizator.Object title, System.EventHandler OnClick)
        {
            RibbonButtonControl ribbonButton = new RibbonButtonControl
            {
                Name = name,
                Title = title
            };
            // The caller's handler is attached before the button is returned, so it receives every
            // click from the first one onward.
            ribbonButton.Click += OnClick;
            return ribbonButton;
        }

        public IRibbonCheckBox CreateCheckBox(string name, Localizator.Object title, System.EventHandler OnClick)
        {
            RibbonCheckBoxControl ribbonCheckBox = new RibbonCheckBoxControl
            {
                Name = name,
                Title = title
            };
            ribbonCheckBox.Click += OnClick;
            return ribbonCheckBox;
        }

        /// <summary>
        /// Unlike the button and check box, the title goes to Text and the handler to the OnClick
        /// event, and groupName is passed through as GroupName.
        /// </summary>
        public IRibbonRadioButton CreateRadioButton(string name, Localizator.Object title, string groupName, System.EventHandler OnClick)
        {
            RibbonRadioButtonControl ribbonRadioButton = new RibbonRadioButtonControl()
            {
                Name = name,
                Text = title,                
                GroupName = groupName
            };
            ribbonRadioButton.OnClick += OnClick;
            return ribbonRadioButton;
        }

        public IRibbonComboBox CreateComboBox(string name, Localizator.Object hintText, bool isEditable)
        {
            return new RibbonComboBoxControl
            {
                Name = name,
                HintText = hintText,
                IsEditable = isEditable
            };
        }

        public IRibbonDropDownButton CreateDropDownButton(string name, Localizator.Object title)
        {
            return new RibbonDropDownButtonControl
            {
                Name = name,
                Title = title
            };
        }

        /// <summary>
        /// The title is localized and the min and max limits are set before the value, which is
        /// applied only after them.
        /// </summary>
        public IRibbonSlider CreateRibbonSlider(string name, Localizator.Object title, double min, double max, object value, Action<double> valueChanged)
        {
            RibbonSliderControl slider = new RibbonSliderControl()
            {
                Name = name,
                Title = title,
                MinValue = min,
                MaxValue = max,
            };
            // value may be a fixed double such as 0.5, which is assigned once, or a BindingBase,
            // which binds ValueProperty to its source; anything else throws, including null and a
            // boxed int such as 5, because 5 is not a double.
            if (value is double)
            {
                slider.Value = (double)value;
            }
            else if(value is BindingBase)
            {
                slider.SetBinding(RibbonSliderControl.ValueProperty, value as BindingBase);
            }
            else
            {
                throw new Exception("Vale has to be double or binding");
            }
            // valueChanged is subscribed only after the initial value or binding is in place.
            slider.ValueChanged += valueChanged;
            return slider;
        }

        public IRibbonGroup CreateGroup(string name)
        {
            return new RibbonGroupControl
            {
                Name = name
            };
        }

        public IRibbonGroupPanel CreateGroupPanel(string name)
        {
            return new RibbonGroupPanelControl() { Name = name };
        }

        /// <summary>
        /// The explicit interface member reads and writes the inherited TabIndex, so the interface
        /// view and the WPF property never differ.
        /// </summary>
        int IBaseControl.TabIndex
        {
            get
            {
                return TabIndex;
            }
            set
            {
                TabIndex = value;
            }
        }

        /// <summary>
        /// Like TabIndex, the interface Margin forwards straight to the inherited WPF Margin.
        /// </summary>
        System.Windows.Thickness IBaseControl.Margin
        {
            get
            {
                return Margin;
            }
            set
            {
                Margin = value;
            }
        }
    }
}
