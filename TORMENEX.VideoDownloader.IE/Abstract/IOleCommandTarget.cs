/*
 * Imports the COM command-target interface with its two HRESULT-returning methods and the OLECMD
 * struct they exchange. Pointer arguments stay raw IntPtr values, so any caller must marshal them
 * by hand.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TORMENEX.VideoDownloader.IE.Abstract
{
    [ComImport, Guid("B722BCCB-4E68-101B-A2BC-00AA00404770"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleCommandTarget
    {
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        int QueryStatus([In] IntPtr pguidCmdGroup, [In, MarshalAs(UnmanagedType.U4)] uint cCmds, [MarshalAs(UnmanagedType.Struct), In, Out] ref OLECMD prgCmds, [In, Out] IntPtr pCmdText);

        [PreserveSig]
        [return: MarshalAs(UnmanagedType.I4)]
        int Exec([In] IntPtr pguidCmdGroup, [In, MarshalAs(UnmanagedType.U4)] uint nCmdID, [In, MarshalAs(UnmanagedType.U4)] uint nCmdexecopt, [In] IntPtr pvaIn, [In, Out] IntPtr pvaOut);
    }

    /// <summary>
    /// The field order and the two uint fields set the unmanaged layout, so reordering them changes
    /// what native callers read.
    /// </summary>
    public struct OLECMD
    {
        public uint cmdID;

        public uint cmdf;
    }
}
