using System;
using System.Net;

namespace TORMENEX.VideoDownloader.WEB.Model.Core
{
    /// <summary>
    /// Adds an optional per-request timeout in milliseconds to the standard web client.
    /// Requests for the video sites go where the site setting points (SiteAddress).
    /// </summary>
    internal class WebClient : System.Net.WebClient
    {
        public int? Timeout { get; set; }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest wr = base.GetWebRequest(SiteAddress.Resolve(uri));
            if (Timeout.HasValue)
            {
                wr.Timeout = Timeout.Value;
            }

            return wr;
        }
    }
}
