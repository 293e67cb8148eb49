/*
 * A COM-creatable class, registered under a ProgId, that starts the launcher executable in the
 * install directory with /url followed by the quoted text. It does not wait for that process to
 * exit.
 */
using TORMENEX.VideoDownloader.IE.Abstract;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace TORMENEX.VideoDownloader.IE
{
    [ProgId("TORMENEX.VideoDownloader.IE"), Guid("28515DB2-1A3A-4C39-ABF8-5F698990C2DD"), ClassInterface(ClassInterfaceType.None)]
    public class Launcher : ILauncher
    {
        public void SendCommand(int index1, string text, int index2)
        {
            Process.Start(new ProcessStartInfo
            {
                UseShellExecute = false,
                WorkingDirectory = ExtensionManager.GetVideoDownloaderPath(),
                FileName = ExtensionManager.GetVideoDownloaderExe(),
                Arguments = string.Format("/url {0}", QuoteArgument(text))
            }).Dispose();
        }

        /// <summary>
        /// Wraps text in quotes for Windows command-line parsing. Inner quotes become %22, and
        /// trailing backslashes are doubled so they don't escape the closing quote. Example: C:\a\
        /// becomes "C:\a\\". Null or empty input is returned unchanged.
        /// </summary>
        public static string QuoteArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            var escaped = value.Replace("\"", "%22");
            int trailing = 0;
            for (int i = escaped.Length - 1; i >= 0 && escaped[i] == '\\'; i--)
            {
                trailing++;
            }
            return "\"" + escaped + new string('\\', trailing) + "\"";
        }
    }
}
