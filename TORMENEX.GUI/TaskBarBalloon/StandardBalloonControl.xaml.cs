/*
 * Hosts a set of user controls in a balloon popup shown by a taskbar icon. The constructor loads
 * the XAML, registers for the icon's balloon-closing event and fills the dock panel up to a size
 * limit. The isClosing flag links the closing handler to the mouse-enter handler: once closing has
 * begun, hovering no longer restarts the icon's close timer. The close image asks the parent icon
 * to close the balloon, and the fade-out completion handler shuts the hosting Popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using H.NotifyIcon;

namespace TORMENEX.GUI.TaskBarBalloon
{
    /// <summary>
    /// StandardBalloonControl.xaml 的互動邏輯
    /// </summary>
    public partial class StandardBalloonControl : UserControl
    {
        #region Dependency properties
        public string BalloonTitle
        {
            get { return (string)GetValue(BalloonTitleProperty); }
            set { SetValue(BalloonTitleProperty, value); }
        }

        // Using a DependencyProperty as the backing store for BalloonTitle.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BalloonTitleProperty =DependencyProperty.Register("BalloonTitle", typeof(string),typeof(StandardBalloonControl), new FrameworkPropertyMetadata(""));
        /// <summary>
        /// Both image properties default to null until set or bound.
        /// </summary>
        public static readonly DependencyProperty ErrorImageProperty = DependencyProperty.Register("ErrorImage", typeof(ImageSource), typeof(StandardBalloonControl), new PropertyMetadata(null));
        public static readonly DependencyProperty InfoImageProperty = DependencyProperty.Register("InfoImage", typeof(ImageSource), typeof(StandardBalloonControl), new PropertyMetadata(null));

        public ImageSource ErrorImage
        {
            get
            {
                return (ImageSource)GetValue(ErrorImageProperty);
            }

            set
            {
                SetValue(ErrorImageProperty, value);
            }
        }

        public ImageSource InfoImage
        {
            get
            {
                return (ImageSource)GetValue(InfoImageProperty);
            }

            set
            {
                SetValue(InfoImageProperty, value);
            }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Set once the closing event arrives and never cleared here, so a balloon that has started
        /// closing stays in that state.
        /// </summary>
        private bool isClosing = false;
        #endregion

        public StandardBalloonControl(UserControl[] controls)
        {
            this.InitializeComponent();
            TaskbarIcon.AddBalloonClosingHandler(this, this.OnBalloonClosing);
            this.AddControlItems(controls);
        }

        #region Public methods

        /// <summary>
        /// The limit is checked before each add, so if the panel starts empty it can reach 101
        /// children. Adding stops at the first control past the limit, and the rest of the array is
        /// dropped without notice.
        /// </summary>
        public void AddControlItems(UserControl[] controls)
        {
            foreach (var control in controls)
            {
                if (this.IsTooManyControls())
                {
                    break;
                }
                this.pnlDock.Children.Add(control);
            }
        }

        public bool IsTooManyControls()
        {
            return this.pnlDock.Children.Count > 100;
        }
        #endregion

        #region Private methods

        private void OnBalloonClosing(object sender, RoutedEventArgs e)
        {
            // Marking the routed event handled keeps later handlers from running, then the flag
            // records that closing has begun.
            e.Handled = true;
            this.isClosing = true;
        }

        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TaskbarIcon.GetParentTaskbarIcon(this).CloseBalloon();
        }

        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            // Once closing has begun, hovering must not restart the close timer.
            if (this.isClosing)
            {
                return;
            }

            TaskbarIcon.GetParentTaskbarIcon(this).ResetBalloonCloseTimer();
        }

        private void OnFadeOutCompleted(object sender, EventArgs e)
        {
            // Assumes the direct parent is a Popup; any other parent makes this cast throw an
            // InvalidCastException.
            Popup pop = (Popup)this.Parent;
            pop.IsOpen = false;
        }

        #endregion
    }
}
