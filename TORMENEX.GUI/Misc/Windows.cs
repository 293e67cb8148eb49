using System;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using H.NotifyIcon;
using TORMENEX.GUI.TaskBarBalloon;

namespace TORMENEX.GUI.Misc
{
    /// <summary>
    /// What the program shows outside its windows.
    /// </summary>
    public static class Windows
    {
        /// <summary>
        /// The program's tray icon, set by the main window. It is held as an object, so this class
        /// loads, and shuts down, without WPF.
        /// </summary>
        public static TaskbarIcon TaskbarIcon
        {
            get { return (TaskbarIcon)taskbarIcon; }
            set { taskbarIcon = value; }
        }

        private static object taskbarIcon;

        /// <summary>
        /// A balloon over the tray icon with the title and one line for each control, the text as
        /// its tooltip; a click on it runs onClick and its closing onClose. Without a tray icon
        /// nothing is shown.
        /// </summary>
        public static void ShowBalloon(string title, string text, UserControl[] controls, TimeSpan timeout, Action onClick, Action onClose)
        {
            if (TaskbarIcon == null)
                return;

            var balloon = new StandardBalloonControl(controls) { BalloonTitle = title, ToolTip = text };
            balloon.MouseLeftButtonUp += delegate { onClick(); };
            balloon.Unloaded += delegate { onClose(); };
            TaskbarIcon.ShowCustomBalloon(balloon, PopupAnimation.Slide, (int)timeout.TotalMilliseconds);
        }

        /// <summary>
        /// Shuts the computer down at once, as the system's shutdown command does.
        /// </summary>
        public static void ShutdownThisComputer()
        {
            Process.Start(new ProcessStartInfo("shutdown", "/s /t 0") { CreateNoWindow = true, UseShellExecute = false });
        }
    }
}
