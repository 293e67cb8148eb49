using System;
using System.Windows;
using System.Windows.Controls;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Interaction logic for RequiredLabelControl.xaml
    /// </summary>
    public partial class RequiredLabelControl : BaseControl
    {
        public RequiredLabelControl()
        {
            InitializeComponent();

			// The inner label's default text follows this control's name until localized text is
			// supplied.
			GUIUtils.BindToName(labelControl, LabelControl.TextDefaultProperty, typeof(RequiredLabelControl));
        }


        #region Dependency Properties

        public Localizator.Object Text
        {
            get { return (Localizator.Object)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Text.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(Localizator.Object), typeof(RequiredLabelControl), null);



        
        /// <summary>
        /// Gets or sets the text wrapping of the label.
        /// </summary>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }
        
        // Using a DependencyProperty as the backing store for TextWrapping.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(RequiredLabelControl), new UIPropertyMetadata(TextWrapping.NoWrap, null));


        #endregion
    }
}
