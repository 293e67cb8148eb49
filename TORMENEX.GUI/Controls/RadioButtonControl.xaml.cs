/*
 * Wraps an inner radio button and exposes its text as a localized object, its checked state and
 * group as dependency properties, and its clicks as a plain OnClick event. Text is kept in a field
 * and applied to the inner button's Content through Localizator. The constructor first loads the
 * XAML and then calls GUIUtils.BindToName on that same Content property. IBaseControl members
 * forward to the inherited TabIndex and Margin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Interaction logic for RadioButtonControl.xaml
    /// </summary>
    [DefaultEvent("OnClick")]
    public partial class RadioButtonControl : BaseControl, IRadioButton
    {
        /// <summary>
        /// Raised by innerRadioButton_Click with this control as the sender and null as the
        /// arguments, so handlers must not read the arguments.
        /// </summary>
        public event EventHandler OnClick;

        /// <summary>
        /// The inner button's IsChecked is bound to it both ways; the change callback adds nothing.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(RadioButtonControl),
            new UIPropertyMetadata(false, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            }));

        /// <summary>
        /// The inner button's GroupName is bound to it.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register("GroupName", typeof(string), typeof(RadioButtonControl));

        /// <summary>
        /// This is a public field, so assigning it directly skips Localizate. Only the Text setter
        /// updates the inner button.
        /// </summary>
        public Localizator.Object text;

        public RadioButtonControl()
        {
            InitializeComponent();
            GUIUtils.BindToName(innerRadioButton, ContentControl.ContentProperty, typeof(RadioButtonControl));
        }

        #region IRadioButton Members

        public Localizator.Object Text
        {
            get { return text; }
            set { text = value; Localizator.Localizate(this.innerRadioButton, ContentControl.ContentProperty, value); }
        }

        /// <summary>
        /// Nullable to allow a third, indeterminate state. It defaults to false.
        /// </summary>
        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        #endregion

        #region IBaseControl Members

        int IBaseControl.TabIndex
        {
            get
            {
                return this.TabIndex;
            }
            set
            {
                this.TabIndex = value;
            }
        }

        Thickness IBaseControl.Margin
        {
            get
            {
                return this.Margin;
            }
            set
            {
                this.Margin = value;
            }
        }

        #endregion

        /// <summary>
        /// Registered without metadata, so it defaults to null.
        /// </summary>
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }

            set { SetValue(GroupNameProperty, value); }
        }

        /// <summary>
        /// Raises OnClick only when at least one handler is attached. The null check avoids
        /// invoking an empty delegate.
        /// </summary>
        private void innerRadioButton_Click(object sender, RoutedEventArgs e)
        {
            if (OnClick != null)
                OnClick(this, null);
        }
    }
}
