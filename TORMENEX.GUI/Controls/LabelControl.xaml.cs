/*
 * Shows localized text in an inner label and keeps that text in a dependency property, so it can
 * be set from code, XAML or bindings. Each property's change callback pushes its value into
 * innerLabel: Text goes through Localizator, TextDefault goes in as a plain string, and BindColors
 * either binds or resets the label's Background and Foreground. The constructor loads the XAML
 * first and then calls GUIUtils.BindToName on the inner label's TextProperty. IBaseControl is
 * implemented by forwarding to the inherited TabIndex and Margin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Interaction logic for LabelControl.xaml
    /// </summary>
    public partial class LabelControl : BaseControl, ILabel
    {

        /// <summary>
        /// Every change, whether from code, XAML or a binding, runs this callback, which calls
        /// Localizate on innerLabel. Clearing the property passes null on to Localizate.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(Localizator.Object), typeof(LabelControl),
            new UIPropertyMetadata(null, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e) { Localizator.Localizate((d as LabelControl).innerLabel, TextBlock.TextProperty, e.NewValue as Localizator.Object); }));

        /// <summary>
        /// Writes straight into innerLabel.Text, bypassing Localizator. This and Text overwrite
        /// each other, so the one set last is what shows.
        /// </summary>
        public static readonly DependencyProperty TextDefaultProperty = DependencyProperty.Register("TextDefault", typeof(string), typeof(LabelControl),
            new UIPropertyMetadata(string.Empty, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as LabelControl).innerLabel.Text = (string)e.NewValue; }));

        public static readonly DependencyProperty BindColorsProperty = DependencyProperty.Register("BindColors", typeof(bool), typeof(LabelControl),
            new UIPropertyMetadata(false, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                // True binds Background and Foreground to this control, found as the nearest
                // LabelControl ancestor at level 1. False assigns null as a local value rather
                // than clearing the property. A local value outranks styles and inherited values,
                // so the null brushes stay until another value is set.
                if ((bool)e.NewValue)
                {
                    (d as LabelControl).innerLabel.SetBinding(Label.BackgroundProperty, new Binding("Background") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(LabelControl), 1) });
                    (d as LabelControl).innerLabel.SetBinding(Label.ForegroundProperty, new Binding("Foreground") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(LabelControl), 1) });
                }
                else
                {
                    (d as LabelControl).innerLabel.Background = null;
                    (d as LabelControl).innerLabel.Foreground = null;
                }
            }));

        /// <summary>
        /// The inner block's TextWrapping is bound to it.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(LabelControl),
            new UIPropertyMetadata(TextWrapping.NoWrap, null));

        /// <summary>
        /// Defaults to zero on all sides; innerLabel's Margin is bound to it.
        /// </summary>
        public static readonly DependencyProperty InnerMarginProperty = DependencyProperty.Register("InnerMargin", typeof(Thickness), typeof(LabelControl),
            new UIPropertyMetadata(new Thickness(0, 0, 0, 0), null));

        public LabelControl()
        {
            InitializeComponent();
            // Has to come after InitializeComponent, which creates innerLabel from the XAML.
            GUIUtils.BindToName(innerLabel, TextBlock.TextProperty, typeof(LabelControl));
        }


        /// <summary>
        /// Goes through the dependency property, so setting it runs the TextProperty callback and
        /// updates the label.
        /// </summary>
        public Localizator.Object Text
        {
            get { return (Localizator.Object)GetValue(TextProperty); }

            set { SetValue(TextProperty, value); }
        }

        public string TextDefault
        {
            get { return (string)GetValue(TextDefaultProperty); }

            set { SetValue(TextDefaultProperty, value); }
        }

        public bool BindColors
        {
            get { return (bool)GetValue(LabelControl.BindColorsProperty); }

            set { SetValue(LabelControl.BindColorsProperty, value); }
        }

        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        public Thickness InnerMargin
        {
            get { return (Thickness)GetValue(InnerMarginProperty); }
            set { SetValue(InnerMarginProperty, value); }
        }

        #region ILabel Members

        /// <summary>
        /// The explicit members only forward to the inherited TabIndex and Margin.
        /// </summary>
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
    }
}
