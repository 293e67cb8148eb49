/*
 * Shows a duration as hours and minutes in an inner text element. It can also show a localized
 * text object or a plain default string instead. The TimeSpan setter formats the span into the
 * constant of the current text object and then reassigns Text, which hands the object to
 * Localizator for innerLabel. TextDefault writes plain strings straight into the same label.
 * BindColors switches the inner label between following this control's own Background and
 * Foreground and having those values cleared.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Interaction logic for DurationLabelControl.xaml
    /// </summary>
    public partial class DurationLabelControl : BaseControl, IDurationLabel
    {

        /// <summary>
        /// The change callback writes the new string straight into innerLabel.Text without going
        /// through Localizator. Text and TimeSpan target the same property, so whichever was set
        /// last is what shows.
        /// </summary>
        public static readonly DependencyProperty TextDefaultProperty = DependencyProperty.Register("TextDefault", typeof(string), typeof(DurationLabelControl),
            new UIPropertyMetadata(string.Empty, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as DurationLabelControl).innerLabel.Text = (string)e.NewValue; }));

        public static readonly DependencyProperty BindColorsProperty = DependencyProperty.Register("BindColors", typeof(bool), typeof(DurationLabelControl),
            new UIPropertyMetadata(false, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                // True binds the inner label's Background and Foreground to the nearest
                // DurationLabelControl ancestor at AncestorLevel 1, which is this control itself.
                // False removes them with ClearValue, so the label falls back to its style or
                // inherited values.
                if ((bool)e.NewValue)
                {
                    (d as DurationLabelControl).innerLabel.SetBinding(Label.BackgroundProperty, new Binding("Background") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DurationLabelControl), 1) });
                    (d as DurationLabelControl).innerLabel.SetBinding(Label.ForegroundProperty, new Binding("Foreground") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DurationLabelControl), 1) });
                }
                else
                {
                    (d as DurationLabelControl).innerLabel.ClearValue(Label.BackgroundProperty);
                    (d as DurationLabelControl).innerLabel.ClearValue(Label.ForegroundProperty);
                }
            }));

        /// <summary>
        /// The inner block's TextWrapping is bound to it.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(DurationLabelControl),
            new UIPropertyMetadata(TextWrapping.NoWrap, null));

        /// <summary>
        /// Each instance starts with its own constant empty-string object. Assigning this public
        /// field directly skips Localizate, so the label keeps its old text until Text or TimeSpan
        /// is set.
        /// </summary>
        public Localizator.Object text = Localizator.CreateConstantString(string.Empty);

        private TimeSpan timeSpan;

        public DurationLabelControl()
        {
            InitializeComponent();
        }

        #region IDurationLabel Members

        /// <summary>
        /// The explicit IBaseControl members only forward to the inherited TabIndex and Margin.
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

        /// <summary>
        /// Setting the span rewrites the constant inside the current Text object and shows it again.
        /// </summary>
        public TimeSpan TimeSpan
        {
            get { return timeSpan; }
            set
            {
                timeSpan = value;
                // hh is the hours component, 0 to 23, and days are not shown: 1 day 2 h 30 min
                // becomes "02:30", and 45 min becomes "00:45". The string goes into whatever
                // object Text currently holds. It has to be written before the reassignment below,
                // which pushes that object to innerLabel again.
                text.ConstantValue = value.ToString(@"hh\:mm");
                Text = text;
            }
        }

        public Localizator.Object Text
        {
            get { return text; }
            set { text = value; Localizator.Localizate(this.innerLabel, TextBlock.TextProperty, text); }

        }

        public string TextDefault
        {
            get { return (string)GetValue(TextDefaultProperty); }

            set { SetValue(TextDefaultProperty, value); }
        }

        public bool BindColors
        {
            get { return (bool)GetValue(BindColorsProperty); }

            set { SetValue(BindColorsProperty, value); }
        }

        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }
    }
}
