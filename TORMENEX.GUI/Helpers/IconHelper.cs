/*
 * Asks the Windows shell, through SHGetFileInfo, for the small icon it shows for a path and
 * returns it as a managed Icon. The struct copies the native SHFILEINFO layout with Unicode
 * strings. The shell's own icon handle is freed before returning, so the caller owns only the
 * copy.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace TORMENEX.GUI.Helpers
{
    /// <summary>
    /// File icons from the Windows shell.
    /// </summary>
    public static class IconHelper
    {
        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_SMALLICON = 0x1;

        /// <summary>
        /// Field order, sequential layout and the fixed string lengths must match the native
        /// struct, because Marshal.SizeOf(info) is passed as its size and the shell writes into it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// The shell's small icon of the file or folder; null when the shell has none.
        /// </summary>
        public static Icon GetSmallIcon(string path)
        {
            var info = new SHFILEINFO();
            // The two flags together ask for a small icon handle in hIcon; only hIcon below
            // decides whether a result exists.
            SHGetFileInfo(path, 0, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | SHGFI_SMALLICON);
            if (info.hIcon == IntPtr.Zero)
                return null;
            // Icon.FromHandle does not own the handle, so Clone makes an icon that stays usable
            // after DestroyIcon frees the shell's handle.
            var icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
            DestroyIcon(info.hIcon);
            return icon;
        }
    }
}
