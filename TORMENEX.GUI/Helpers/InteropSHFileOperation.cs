/*
 * Wraps the shell's SHFileOperation. Callers set wFunc, pFrom, pTo and the flag object, then call
 * Execute, which copies them into a native SHFILEOPSTRUCT and returns the shell's result code.
 * Only the copy function and the multiple-destination flag are defined; the window handle,
 * progress title and name mappings stay at their defaults.
 */
using System;
using System.Runtime.InteropServices;

namespace TORMENEX.GUI.Helpers
{
    /// <summary>
    /// A file operation of the Windows shell (SHFileOperation); pFrom and pTo hold paths separated
    /// by null characters.
    /// </summary>
    public class InteropSHFileOperation
    {
        public enum FO_Func : uint
        {
            FO_COPY = 0x0002
        }

        public class FILEOP_FLAGS
        {
            public bool FOF_MULTIDESTFILES;

            internal ushort Value
            {
                // FOF_MULTIDESTFILES true gives 0x0001 and false gives 0; no other flag bit is
                // ever set.
                get { return (ushort)(FOF_MULTIDESTFILES ? 0x0001 : 0); }
            }
        }

        /// <summary>
        /// Field order must stay as declared, since the marshaler lays the struct out sequentially
        /// for the native call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public FO_Func wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp);

        public string pFrom;
        public string pTo;
        public FO_Func wFunc;
        public FILEOP_FLAGS fFlags = new FILEOP_FLAGS();

        /// <summary>
        /// Runs the operation; 0 means success.
        /// </summary>
        public int Execute()
        {
            // Each list gets two extra null characters so the shell can find its end. For example,
            // pFrom "a.txt\0b.txt" is sent as "a.txt\0b.txt\0\0", and a null pFrom or pTo becomes
            // just the two nulls.
            var operation = new SHFILEOPSTRUCT
            {
                wFunc = wFunc,
                pFrom = pFrom + "\0\0",
                pTo = pTo + "\0\0",
                fFlags = fFlags.Value
            };
            return SHFileOperation(ref operation);
        }
    }
}
