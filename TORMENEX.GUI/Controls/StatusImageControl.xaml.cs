/*
 * Image with a status tooltip. Source reads and writes the inner image directly. Status has no
 * getter: setting it passes the value to Localizator for the tooltip's text property.
 */
using TORMENEX.GUI.Controls.Interfaces;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Логика взаимодействия для StatusImageControl.xaml
    /// </summary>
    public partial class StatusImageControl : BaseControl, IStatusImage
    {
        #region Properties

        public ImageSource Source
        {
            get { return innerImage.Source; }
            set { innerImage.Source = value; }
        }

        public Localizator.Object Status
        {
            // Each assignment passes the new value to Localizator for the tooltip text block's
            // TextProperty.
            set { Localizator.Localizate(imageToolTipTextBlock, TextBlock.TextProperty, value); }
        }

        #endregion

        public StatusImageControl()
        {
            InitializeComponent();
        }

        #region Interface Members

        int IBaseControl.TabIndex { get { return TabIndex; } set { TabIndex = value; } }
        Thickness IBaseControl.Margin { get { return Margin; } set { Margin = value; } }

        #endregion
    }
}
