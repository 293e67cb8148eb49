/*
 * Thumbnail image whose Source is a dependency property, so it can be set by binding as well as in
 * code; a change callback copies each new value into the inner image that is displayed.
 */
using TORMENEX.GUI.Controls.Interfaces;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Логика взаимодействия для ThumbnailControl.xaml
    /// </summary>
    public partial class ThumbnailControl : BaseControl, IThumbnail
    {
        #region Properties

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        #endregion

        public ThumbnailControl()
        {
            InitializeComponent();
        }

        #region DependencyProperties

        /// <summary>
        /// The default is null, so the inner image shows nothing until a value is set, and setting
        /// null again clears it.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(ThumbnailControl), new UIPropertyMetadata(null, (d, e) =>
            {
                (d as ThumbnailControl).innerImage.Source = e.NewValue as ImageSource;
            }));

        #endregion

        #region Interface Members

        /// <summary>
        /// Forward the interface members to the control's own TabIndex and Margin.
        /// </summary>
        int IBaseControl.TabIndex { get { return TabIndex; } set { TabIndex = value; } }
        Thickness IBaseControl.Margin { get { return Margin; } set { Margin = value; } }

        #endregion
    }
}
