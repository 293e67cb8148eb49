/*
 * Wraps an inner progress bar, a title text block and a tooltip into one control. Setting Value
 * runs a change callback that copies the number into the inner bar and rebuilds the tooltip from
 * either the localized Title or the number itself. The Title setter stores the localization object
 * and fills the title text block, and MinValue and MaxValue pass straight through to the inner
 * bar. BindColors attaches or removes a converter binding on the inner bar's foreground. The
 * callbacks use parts created by InitializeComponent, so Value is first set only after it in the
 * constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using TORMENEX.GUI.Controls.Interfaces;
using TORMENEX.GUI.Converters;
using System.Windows.Controls.Primitives;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Interaction logic for ProgressBarControl.xaml
    /// </summary>
    public partial class ProgressBarControl : BaseControl, IProgressBar
    {
        #region CONTRACT - Dependency Properties

        /// <summary>
        /// Tooltip shows the localized Title if one resolves to text, otherwise the value rounded
        /// to whole percent, e.g. 42.6 gives "43 %".
        /// </summary>
        public static readonly DependencyProperty ValueProperty
            = DependencyProperty.Register("Value"
                                          , typeof(double)
                                          , typeof(ProgressBarControl)
                                          , new UIPropertyMetadata(double.NaN, (d, e) =>
                                                                          {
                                                                              // A double property never carries null here; the
                                                                              // check only guards the unboxing.
                                                                              var val = e.NewValue != null ? (double)e.NewValue : 0.0;

                                                                              // The callback reads the named parts
                                                                              // innerProgressBar and progressBarToolTip, so it can
                                                                              // only work once InitializeComponent has created
                                                                              // them.
                                                                              var progressBar = (d as ProgressBarControl).innerProgressBar;
                                                                              var toolTip = (d as ProgressBarControl).progressBarToolTip;
                                                                              // Title has a private getter, which this callback
                                                                              // can reach because it is declared inside the class.
                                                                              var title = (d as ProgressBarControl).Title;

                                                                              // The number is passed on unchanged and the inner
                                                                              // bar keeps it within its Minimum and Maximum, e.g.
                                                                              // 150 with Maximum 100 shows a full bar while the
                                                                              // tooltip still reads "150 %".
                                                                              progressBar.Value = val;

                                                                              // The title is resolved again on every Value change
                                                                              // and not cached, and the text used for this test is
                                                                              // resolved a second time for the content.
                                                                              if (String.IsNullOrEmpty(Localizator.Localizate(title)))
                                                                              {
                                                                                  // The number is printed as given and not relative to
                                                                                  // MinValue and MaxValue, so with a range of 0 to 200
                                                                                  // a value of 100 reads "100 %" although the bar is
                                                                                  // half full.
                                                                                  toolTip.Content = String.Format("{0:0} %", val);
                                                                              }
                                                                              else
                                                                              {
                                                                                  toolTip.Content = Localizator.Localizate(title);
                                                                              }
                                                                          }));

        public static readonly DependencyProperty BindColorsProperty =
            DependencyProperty.Register("BindColors", typeof(bool), typeof(ProgressBarControl),
            new UIPropertyMetadata(false, (d, e) =>
            {
                // When enabled the inner bar's foreground follows this control's Foreground
                // through the converter, with the two colours given as its parameter.
                if ((bool)e.NewValue == true)
                {
                    // The binding is placed on the inner bar and searches upward for the first
                    // ProgressBarControl ancestor, which is this control, so its Foreground
                    // becomes the converter's input.
                    var progressBar = (d as ProgressBarControl).innerProgressBar;

                    var myBinding = new Binding("Foreground");
                    myBinding.RelativeSource = new System.Windows.Data.RelativeSource
                        (RelativeSourceMode.FindAncestor, typeof(ProgressBarControl), 1);
                    myBinding.Converter = new CustomColorConverter();

                    // ColorConverter.ConvertFromString returns each colour as a boxed Color, and
                    // the converter receives them in the order of this array.
                    myBinding.ConverterParameter = new object[] {
                        ColorConverter.ConvertFromString("#FF333333"), //text dark
                        ColorConverter.ConvertFromString("#007ACC")}; //selection dark

                    // Setting BindColors to true again replaces the earlier binding on the same
                    // property rather than adding a second one.
                    progressBar.SetBinding(ProgressBar.ForegroundProperty, myBinding);
                }
                else
                {
                    (d as ProgressBarControl).innerProgressBar.ClearValue(ProgressBar.BackgroundProperty);
                    (d as ProgressBarControl).innerProgressBar.ClearValue(ProgressBar.ForegroundProperty);
                }
            }));

        /// <summary>
        /// Orientation, IsIndeterminate, UsePercentage and Percentage only store their values, and
        /// no callback here passes them to the inner bar.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
           DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ProgressBarControl),
           new PropertyMetadata(Orientation.Horizontal));

        public static readonly DependencyProperty IsIndeterminateProperty =
           DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(ProgressBarControl),
           new PropertyMetadata(false));


        public static readonly DependencyProperty UsePercentageProperty =
           DependencyProperty.Register("UsePercentage", typeof(bool), typeof(ProgressBarControl),
           new PropertyMetadata(false));

        public static readonly DependencyProperty PercentageProperty =
           DependencyProperty.Register("Percentage", typeof(string), typeof(ProgressBarControl),
           new PropertyMetadata(""));



        #endregion \ CONTRACT - Dependency Properties

        #region Members
        /// <summary>
        /// The field is public, so assigning it directly skips the title text block update that the
        /// Title setter performs.
        /// </summary>
        public Localizator.Object title;
        #endregion /Members

        #region Constructor
        public ProgressBarControl()
        {
            // This call must come before the first Value assignment, because the Value callback
            // uses the parts it creates.
            InitializeComponent();

            // Setting Value here runs the change callback so the tooltip has content from the
            // start; the default is NaN, so 0 differs from it and the callback fires.
            this.Value = 0;
        }
        #endregion /Constructor

        /// <summary>
        /// Write-only from outside; the getter is private and used to build the tooltip. The change
        /// is not shown in the tooltip until Value changes.
        /// </summary>
        public Localizator.Object Title
        {
            private get { return title; }
            set
            {
                title = value;

                // The title text block is filled at once from the same localization object that is
                // kept for the tooltip.
                Localizator.Localizate(titleTextBlock, TextBlock.TextProperty, value);
            }
        }

        /// <summary>
        /// MinValue and MaxValue are not dependency properties; they read and write the inner bar
        /// directly and cannot be bound.
        /// </summary>
        public double MinValue
        {
            get { return this.innerProgressBar.Minimum; }
            set
            {
                // Changing the range does not run the Value callback, so the tooltip keeps the
                // text built from the last Value.
                this.innerProgressBar.Minimum = value;
            }
        }

        public double Value
        {
            get
            {
                // This returns the number as it was set, which can differ from the inner bar's
                // value once that bar has limited it to its range.
                return (double)this.GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        public double MaxValue
        {
            get { return this.innerProgressBar.Maximum; }
            set
            {
                this.innerProgressBar.Maximum = value;
            }
        }

        #region DependencyProperties
        public bool BindColors
        {
            get
            {
                return (bool)this.GetValue(BindColorsProperty);
            }
            set
            {
                SetValue(BindColorsProperty, value);
            }
        }

        public Orientation Orientation
        {
            get
            {
                return (Orientation)this.GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        public bool IsIndeterminate
        {
            get
            {
                return (bool)this.GetValue(IsIndeterminateProperty);
            }
            set
            {
                SetValue(IsIndeterminateProperty, value);
            }
        }

        public bool UsePercentage
        {
            get
            {
                return (bool)this.GetValue(UsePercentageProperty);
            }
            set
            {
                SetValue(UsePercentageProperty, value);
            }
        }

        public String Percentage
        {
            get
            {
                return (String)this.GetValue(PercentageProperty);
            }
            set
            {
                SetValue(PercentageProperty, value);
            }
        }
        #endregion \ DependencyProperties

        #region IBaseControl
        /// <summary>
        /// The explicit IBaseControl members forward to the control's own TabIndex and Margin, so
        /// setting them through the interface has the same effect as setting them directly.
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
