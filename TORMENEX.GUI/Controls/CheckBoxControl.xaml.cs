using System;
using System.Windows;
using System.Windows.Controls;

namespace TORMENEX.GUI.Controls
{
    /// <summary>
    /// Interaction logic for CheckBoxControl.xaml
    /// </summary>
    public partial class CheckBoxControl : BaseControl, TORMENEX.GUI.Controls.Interfaces.ICheckBox
    {
        #region Constructor
        public CheckBoxControl()
        {
            InitializeComponent();
            // Binds the inner checkbox content to this control's name so it shows a caption before
            // any title is set; it runs after InitializeComponent because innerCheckBox is null
            // until then.
            GUIUtils.BindToName(innerCheckBox, CheckBox.ContentProperty, typeof(CheckBoxControl));
        }
        #endregion
        #region Public Events

        /// <summary>
		/// Occurs when the user checks or unchecks the checkbox.
		/// </summary>
		public event EventHandler Click;

        #endregion
        #region Dependency Properties

        /// <summary>
		/// Gets or sets the fixed title of the checkbox.
		/// </summary>
		public string ConstantTitle
		{
			get { return (string)GetValue(ConstantTitleProperty); }
			set { SetValue(ConstantTitleProperty, value); }
		}


        // Using a DependencyProperty as the backing store for ConstantTitle.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ConstantTitleProperty =
            DependencyProperty.Register("ConstantTitle", typeof(string), typeof(CheckBoxControl), new UIPropertyMetadata((d, e) => (d as CheckBoxControl).innerCheckBox.Content = e.NewValue));


        /// <summary>
        /// Gets or sets the localized title of the checkbox.
        /// </summary>
        public Localizator.Object Title
        {
            get { return (Localizator.Object)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }


        // Using a DependencyProperty as the backing store for Title.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(Localizator.Object), typeof(CheckBoxControl), new UIPropertyMetadata((d, e) => Localizator.Localizate((d as CheckBoxControl).innerCheckBox, ContentControl.ContentProperty, e.NewValue as Localizator.Object)));


        /// <summary>
        /// Gets or sets the checked state for the checkbox.
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsChecked.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(CheckBoxControl));




        /// <summary>
        /// Gets or sets whether the checkbox uses the right-aligned style.
        /// </summary>
        public bool IsRightCheckBox
        {
            get { return (bool)GetValue(IsRightCheckBoxProperty); }
            set { SetValue(IsRightCheckBoxProperty, value); }
        }
        bool isRightCheckBox;
        /// <summary>
        /// Mirrors the dependency property in a plain field and applies the matching style; only
        /// the property-changed callback sets it.
        /// </summary>
        private bool GetSetIsRightCheckBox
        {
            get { return isRightCheckBox; }
            set
            {
                isRightCheckBox = value;

                // The style is looked up by key on every change, so both "RightCheckBoxStyle" and
                // "CheckBoxStyle" must be reachable from this control's resources or FindResource
                // throws.
                innerCheckBox.Style = value ? this.FindResource("RightCheckBoxStyle") as Style : this.FindResource("CheckBoxStyle") as Style;
            }
        }
        // Using a DependencyProperty as the backing store for IsRightCheckBox.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsRightCheckBoxProperty =
            DependencyProperty.Register("IsRightCheckBox", typeof(bool), typeof(CheckBoxControl), new FrameworkPropertyMetadata(false, (d, e) => (d as CheckBoxControl).GetSetIsRightCheckBox = (bool)e.NewValue));


        #endregion

        #region Events Handlers
        private void innerCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (Click != null)
            {
                // Raised from the inner box's Click, so checking and unchecking both raise it; the
                // event args are always null, so handlers must not read them.
                Click(this, null);
            }
        }

        #endregion

        #region IBaseControl Members

        /// <summary>
        /// Explicit implementations route the interface members to the inherited WPF properties, so
        /// setting either one through the interface still affects layout.
        /// </summary>
        int TORMENEX.GUI.Controls.Interfaces.IBaseControl.TabIndex
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
                base.TabIndex = value;
            }
        }

        Thickness TORMENEX.GUI.Controls.Interfaces.IBaseControl.Margin
        {
            get
            {
                return base.Margin;
            }
            set
            {
                base.Margin = value;
            }
        }
        #endregion
    }
}
