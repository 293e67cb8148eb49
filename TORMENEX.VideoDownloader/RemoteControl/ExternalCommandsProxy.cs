using System;
using System.ServiceModel;
using TORMENEX.VideoDownloader.Abstract;

namespace TORMENEX.VideoDownloader.RemoteControl
{
    /// <summary>
    /// Client side of the remote control: calls the running copy's service over the named pipe.
    /// </summary>
    static class ExternalCommandsProxy
    {
        /// <summary>
        /// Returns false when no copy answers on the pipe, or the pipe can't be used; like the
        /// host's, such failures are not passed on, so this copy starts as the running one.
        /// </summary>
        public static bool CallCommand(RemoteControlCommands command, string argument)
        {
            var factory = new ChannelFactory<IExternalCommandService>(new NetNamedPipeBinding(),
                new EndpointAddress(RemoteController.baseAddress + "Local"));
            try
            {
                IExternalCommandService service = factory.CreateChannel();
                if (command == RemoteControlCommands.QuickAdd)
                    service.QuickAdd(argument, true);
                else
                    service.BringToFront();
                factory.Close();
                return true;
            }
            catch (Exception)
            {
                factory.Abort();
                return false;
            }
        }
    }
}
