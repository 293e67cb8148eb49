/*
 * Declares the dual COM interface, callable by early or late binding, that Launcher implements to
 * receive SendCommand.
 */
using System;
using System.Runtime.InteropServices;

namespace TORMENEX.VideoDownloader.IE.Abstract
{
    [Guid("967D1D09-9144-4EEB-BC1F-255DC7815D3F"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILauncher
    {
        void SendCommand(int index1, string text, int index2);
    }
}
