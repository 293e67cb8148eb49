/*
 * A user control that uses a check box as a group header and stacks added child controls in an
 * inner panel, exposing both through IGroupBoxWithCheckBox. IsChecked is a dependency property,
 * Title sets the check box caption through Localizator, and the IBaseControl members forward to
 * the inherited TabIndex and Margin.
 */
using System;
using System.Windows;
using TORMENEX.GUI.Controls.Interfaces;
using TORMENEX.GUI.Behaviours;
using TORMENEX.GUI.Converters;
using System.Windows.Controls;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Interaction logic for GroupBoxWithCheckBoxControl.xaml
    /// </summary>
    public partial class GroupBoxWithCheckBoxControl : BaseControl, IGroupBoxWithCheckBox
    {
        #region CONTRACT - Dependency Properties

        /// <summary>
        /// Registered without metadata, so the default is false.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty
            = DependencyProperty.Register("IsChecked"
                                          , typeof(bool)
                                          , typeof(GroupBoxWithCheckBoxControl));
        #endregion \ CONTRACT - Dependency Properties

        #region Constructor

        public GroupBoxWithCheckBoxControl()
        {
            InitializeComponent();

            GUIUtils.BindToName(innerCheckBox, CheckBox.ContentProperty, typeof(GroupBoxWithCheckBoxControl));
        }
        #endregion // Constructor

        #region CONTRACT - Methods

        public bool IsChecked
        {
            get { return (bool)this.GetValue(IsCheckedProperty); }
            set
            {
                this.SetValue(IsCheckedProperty, value);
            }
        }

        public Localizator.Object Title
        {
            set
            {
                Localizator.Localizate(innerCheckBox, CheckBox.ContentProperty, value);
            }
        }

        /// <summary>
        /// The argument is cast with as, so a value that is not a UIElement reaches the panel as
        /// null.
        /// </summary>
        public void AddChildControl(object control)
        {
            innerPanel.Children.Add(control as UIElement);
        }
        #endregion \ CONTRACT - Methods

        #region IBaseControl
        /// <summary>
        /// Explicit implementations forward to the inherited properties so callers holding the
        /// interface reach the control's real values.
        /// </summary>
        int IBaseControl.TabIndex
        {
            get { return this.TabIndex; }
            set { this.TabIndex = value; }
        }

        Thickness IBaseControl.Margin
        {
            get { return this.Margin; }
            set { this.Margin = value; }
        }
        #endregion \ IBaseControl
    }
}
