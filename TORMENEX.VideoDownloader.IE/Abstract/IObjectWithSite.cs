/*
 * Declares the COM interface a host uses to hand an object its site through SetSite and read it
 * back through GetSite.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TORMENEX.VideoDownloader.IE.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("FC4801A3-2BA9-11CF-A229-00AA003D7352")]
    public interface IObjectWithSite
    {
        /// <summary>
        /// PreserveSig returns each HRESULT as a plain int instead of turning failures into
        /// exceptions.
        /// </summary>
        [PreserveSig]
        int SetSite([MarshalAs(UnmanagedType.IUnknown)] object site);

        [PreserveSig]
        int GetSite(ref Guid guid, [MarshalAs(UnmanagedType.IUnknown)] out IntPtr ppvSite);
    }
}
