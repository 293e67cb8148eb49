// Stand-in for FacebookClient of the Facebook C# SDK, whose package NuGet doesn't serve here. It
// holds only what FacebookLinksExtractor calls: Get(path) makes the Graph API request,
// GET https://graph.facebook.com/{path}, through the program's own web client, and so through its
// site setting, and gives the answer, whose ToString() is its JSON. It is compiled into
// TORMENEX.VideoDownloader.WEB.
using System.Text;
using TORMENEX.VideoDownloader.WEB.Abstract;
using TORMENEX.VideoDownloader.WEB.Model.Core;

namespace Facebook
{
    internal class FacebookClient
    {
        private const string graphUrl = "https://graph.facebook.com/";

        public object Get(string path)
        {
            using (IWebClient webClient = DownloaderSession.CreateWebClient(string.Empty))
            {
                webClient.Encoding = Encoding.UTF8;
                return webClient.DownloadString(graphUrl + path.TrimStart('/'));
            }
        }
    }
}
