/*
 * Forwards a command-line URL to the local pipe service and hosts that service for this process
 * after ending every other process with the same name; StopWCFService closes the host.
 */
using TORMENEX.Common;
using TORMENEX.VideoDownloader.Abstract;
using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace TORMENEX.VideoDownloader.RemoteControl
{
    static class RemoteController
    {
        /// <summary>
        /// The endpoint listens at this base address plus "Local".
        /// </summary>
        internal const string baseAddress = "net.pipe://localhost/TORMENEX.VideoDownloader/RemoteControl/";

        private static ServiceHost host;

        public static string PassedUrl { get; private set; }
        /// <summary>
        /// Index 1 is taken as the URL, so at least two arguments are needed; returns true once it
        /// has been forwarded to the running copy.
        /// With no copy running, PassedUrl keeps it.
        /// </summary>
        public static bool ProcessingCmdArguments(string[] cmdArguments)
        {
            if (cmdArguments != null && cmdArguments.Length >= 2)
            {
                PassedUrl = cmdArguments[1];
                return ExternalCommandsProxy.CallCommand(RemoteControlCommands.QuickAdd, cmdArguments[1]);
            }
            return false;
        }

        public static void RunWCFService()
        {
            Process currentProcess = Process.GetCurrentProcess();
            // Ends each other process with this process's name, with its children, before the host
            // is opened, so this copy is left as the only one.
            foreach (Process p in Process.GetProcessesByName(currentProcess.ProcessName).
                Where(p => p.Id != currentProcess.Id))
            {
                ProcessExtensions.KillProcessAndChildren(p.Id);
            }

            // A failure while creating or opening the host is swallowed, leaving the app running
            // without remote commands; host may then be unset or not open.
            try
            {
                host = new ServiceHost(new ExternalCommandService(), new Uri(baseAddress));
                host.AddServiceEndpoint(typeof(IExternalCommandService), new NetNamedPipeBinding(), "Local");
                host.Open();
            }
            catch { }
        }

        public static void StopWCFService()
        {
            try
            {
                // Does nothing if RunWCFService never set a host, and errors while closing are
                // ignored.
                host?.Close();
            }
            catch { }
        }
    }
}
