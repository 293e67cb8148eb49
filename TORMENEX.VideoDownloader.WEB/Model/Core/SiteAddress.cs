using System;
using System.Linq;

namespace TORMENEX.VideoDownloader.WEB.Model.Core
{
    /// <summary>
    /// The one setting that points the program at another place for the video sites: when the
    /// environment variable TORMENEX_SITES_URL holds a base address such as http://127.0.0.1:8080/,
    /// a request for a site's host goes to {base}/{host}{path and query}, for example
    /// http://127.0.0.1:8080/youtube.com/results?q=a. Unset, every request goes to the real host.
    /// Addresses are kept as the sites give them and only changed here, as the request is made.
    /// </summary>
    internal static class SiteAddress
    {
        public const string SettingName = "TORMENEX_SITES_URL";

        private static readonly string[] siteHosts = { "youtube.com", "ytimg.com", "google.com", "dailymotion.com", "vimeo.com", "facebook.com" };

        public static Uri Resolve(Uri uri)
        {
            string baseUrl = Environment.GetEnvironmentVariable(SettingName);
            if (string.IsNullOrEmpty(baseUrl) || uri == null || !uri.IsAbsoluteUri
                || !siteHosts.Any(host => uri.Host.Equals(host, StringComparison.OrdinalIgnoreCase) || uri.Host.EndsWith("." + host, StringComparison.OrdinalIgnoreCase)))
            {
                return uri;
            }

            return new Uri(baseUrl.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery);
        }
    }
}
