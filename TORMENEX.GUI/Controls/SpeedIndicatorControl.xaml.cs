/*
 * A WPF control that exposes a nullable integer Speed as a dependency property, so it can be
 * bound, styled or animated like other WPF properties.
 */
using System.Windows;
using System.Windows.Controls;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Логика взаимодействия для SpeedIndicatorControl.xaml
    /// </summary>
    public partial class SpeedIndicatorControl : BaseControl , ISpeedIndicator
    {
        public SpeedIndicatorControl()
        {
            InitializeComponent();
        }

        #region SpeedProperty
        /// <summary>
        /// No property metadata is given, so Speed starts as null and has no change callback.
        /// </summary>
        public static readonly DependencyProperty SpeedProperty = DependencyProperty.Register("Speed", typeof(int?), typeof(SpeedIndicatorControl));
        /// <summary>
        /// Свойство скорости
        /// </summary>
        public int? Speed
        {
            get { return (int?)GetValue(SpeedProperty); }
            set { SetValue(SpeedProperty, value); }
        }
        #endregion

        /// <summary>
        /// Explicit IBaseControl members that pass through to the inherited TabIndex and Margin.
        /// </summary>
        int IBaseControl.TabIndex { get { return TabIndex; } set { TabIndex = value; } }
        Thickness IBaseControl.Margin { get { return Margin; } set { Margin = value; } }
    }
}
