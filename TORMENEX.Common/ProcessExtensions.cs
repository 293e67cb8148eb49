using System;
using System.Diagnostics;
using System.Management;

namespace TORMENEX.Common
{
    public static class ProcessExtensions
    {
        /// <summary>
        /// Kills the process after its children, found through WMI, and theirs; one that has
        /// already ended is passed over.
        /// </summary>
        public static void KillProcessAndChildren(int processId)
        {
            using (var searcher = new ManagementObjectSearcher("Select ProcessID From Win32_Process Where ParentProcessID=" + processId))
            {
                foreach (ManagementObject child in searcher.Get())
                    KillProcessAndChildren(Convert.ToInt32(child["ProcessID"]));
            }
            try
            {
                Process.GetProcessById(processId).Kill();
            }
            catch (ArgumentException)
            {
            }
        }
    }
}
