/*
 * Slider control with a localized caption. MinValue and MaxValue pass straight to the inner
 * slider, while Value is a dependency property of this control whose change callback raises
 * ValueChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls.Internal
{
    /// <summary>
    /// A captioned slider; ValueChanged reports every new Value.
    /// </summary>
    public partial class RibbonSliderControl : BaseControl, IRibbonSlider
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(RibbonSliderControl),
                new PropertyMetadata(0d, (d, e) =>
                {
                    var slider = (RibbonSliderControl)d;
                    if (slider.ValueChanged != null)
                        slider.ValueChanged((double)e.NewValue);
                }));

        /// <summary>
        /// Subscribers get the new value only; the old one is not passed on.
        /// </summary>
        public event Action<double> ValueChanged;

        public RibbonSliderControl()
        {
            InitializeComponent();
        }

        public Localizator.Object Title
        {
            set { Localizator.Localizate(text, TextBlock.TextProperty, value); }
        }

        public double MinValue
        {
            get { return slider.Minimum; }
            set { slider.Minimum = value; }
        }

        public double MaxValue
        {
            get { return slider.Maximum; }
            set { slider.Maximum = value; }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
