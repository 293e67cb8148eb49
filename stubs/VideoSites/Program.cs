// Stand-in for the video sites that TORMENEX VideoDownloader reads and that can't be reached
// from here: YouTube (landing, search, channel, playlist and watch pages), its thumbnail host and
// its search-suggestion service; DailyMotion (pages, JSON API, streams, thumbnails); Vimeo (pages
// and the player configuration); Facebook (pages and the Graph API's video fields). It answers on
// http://127.0.0.1:PORT/, where the program's
// TORMENEX_SITES_URL setting sends the requests for those hosts as /{host}/{path}, in the forms the
// program reads; every answer is computed from the request and the small catalogue in
// Catalogue.cs, and the media it serves are made by ffmpeg when it starts (MediaFiles.cs).
using System;
using System.Threading;

namespace VideoSites
{
    public static class Program
    {
        /// <summary>
        /// Runs the stand-in until the process is stopped; the only argument is the port (8080).
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            using (var site = StandInSite.Start(port))
            {
                Console.WriteLine("Video sites stand-in at {0}; start the program with TORMENEX_SITES_URL={0}", site.BaseUrl);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
