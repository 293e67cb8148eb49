using System.Runtime.InteropServices;

namespace TORMENEX.VideoDownloader
{
    /// <summary>
    /// Windows calls the program makes directly.
    /// </summary>
    static class WinAPI
    {
        /// <summary>
        /// True when the process runs with administrator rights.
        /// </summary>
        [DllImport("shell32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsUserAnAdmin();
    }
}
