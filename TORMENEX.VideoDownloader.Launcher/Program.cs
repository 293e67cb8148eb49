using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace TORMENEX.VideoDownloader
{
    /// <summary>
    /// Started by the browser integration as "TORMENEX.VideoDownloader.Launcher.exe /url "link"".
    /// Starts the program beside it with the same arguments: the program's RemoteController hands
    /// the link (index 1) to the copy that runs, or the program opens it itself when none runs.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            Process.Start(new ProcessStartInfo
            {
                UseShellExecute = false,
                FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TORMENEX.VideoDownloader.exe"),
                Arguments = string.Join(" ", args.Select(IE.Launcher.QuoteArgument))
            });
        }
    }
}
