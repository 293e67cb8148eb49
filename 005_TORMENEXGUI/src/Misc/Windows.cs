using H.NotifyIcon;

namespace TORMENEX.GUI.Misc
{
    /// <summary>
    /// What the program shows outside its windows.
    /// </summary>
    public static class Windows
    {
        /// <summary>
        /// The program's tray icon, set by the main window.
        /// </summary>
        public static TaskbarIcon TaskbarIcon { get; set; }
    }
}
