// Part of the stand-in for the video sites (see Program.cs): its HTTP listener and answers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace VideoSites
{
    /// <summary>
    /// The HTTP side of the stand-in: a request for /{host}/{path} goes to that site's handler,
    /// /media/{name} to the media files.
    /// </summary>
    public sealed class StandInSite : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<Exchange, bool>> sites = new Dictionary<string, Func<Exchange, bool>>();

        public string BaseUrl { get; private set; }
        public string MediaFolder { get; private set; }

        private StandInSite(int port)
        {
            BaseUrl = string.Format("http://127.0.0.1:{0}/", port);
            MediaFolder = Path.Combine(Path.GetTempPath(), "tormenex-video-sites-" + port);

            var youtube = new YoutubeSite();
            sites.Add("youtube.com", youtube.AnswerPage);
            sites.Add("i.ytimg.com", youtube.AnswerThumbnail);
            sites.Add("clients1.google.com", youtube.AnswerSuggestions);
            sites.Add("dailymotion.com", OtherSites.AnswerDailyMotion);
            sites.Add("vimeo.com", OtherSites.AnswerVimeoPage);
            sites.Add("player.vimeo.com", OtherSites.AnswerVimeoConfig);
            sites.Add("facebook.com", OtherSites.AnswerFacebookPage);
            sites.Add("graph.facebook.com", OtherSites.AnswerGraph);
            sites.Add("media", exchange => exchange.SendFile(Path.Combine(exchange.MediaFolder, Path.GetFileName(exchange.Path))));
        }

        /// <summary>
        /// Makes the media, then answers on 127.0.0.1 at the port until disposed.
        /// </summary>
        public static StandInSite Start(int port)
        {
            var site = new StandInSite(port);
            MediaFiles.Make(site.MediaFolder);
            site.listener.Prefixes.Add(site.BaseUrl);
            site.listener.Start();
            new Thread(site.Listen) { IsBackground = true }.Start();
            return site;
        }

        public void Dispose()
        {
            listener.Close();
            try
            {
                Directory.Delete(MediaFolder, true);
            }
            catch (IOException)
            {
            }
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(state => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var exchange = new Exchange(context, BaseUrl, MediaFolder);
            try
            {
                Func<Exchange, bool> site;
                if (!sites.TryGetValue(exchange.Host, out site) || !site(exchange))
                {
                    exchange.Send(404, "text/plain", "Not found");
                }
            }
            catch (Exception)
            {
                // The client went away or the request was malformed; nothing more to answer.
            }
            finally
            {
                try
                {
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// One request: the site's host (without "www."), its path and query, and the answers.
    /// </summary>
    internal sealed class Exchange
    {
        /// <summary>
        /// Bytes sent between pauses, and the pause, about 1.6 MB/s: streams arrive at a pace
        /// at which a download can be stopped halfway.
        /// </summary>
        private const int BlockSize = 65536;
        private const int BlockPause = 40;

        private readonly HttpListenerContext context;

        public string BaseUrl { get; private set; }
        public string MediaFolder { get; private set; }
        public string Host { get; private set; }
        public string Path { get; private set; }
        public NameValueCollection Query { get { return context.Request.QueryString; } }

        public Exchange(HttpListenerContext context, string baseUrl, string mediaFolder)
        {
            this.context = context;
            BaseUrl = baseUrl;
            MediaFolder = mediaFolder;
            string path = context.Request.Url.AbsolutePath;
            int hostEnd = path.IndexOf('/', 1);
            Host = Regex.Replace(hostEnd < 0 ? path.Substring(1) : path.Substring(1, hostEnd - 1), "^(www|m)\\.", string.Empty);
            Path = hostEnd < 0 ? "/" : path.Substring(hostEnd);
        }

        public bool Send(int status, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            return true;
        }

        public bool SendHtml(string html)
        {
            return Send(200, "text/html", html);
        }

        /// <summary>
        /// Honours "Range: bytes=from-[to]" with 206, or 416 when it starts past the end.
        /// </summary>
        public bool SendFile(string file)
        {
            if (!File.Exists(file))
            {
                return false;
            }

            HttpListenerResponse response = context.Response;
            long length = new FileInfo(file).Length;
            long from = 0;
            long to = length - 1;
            Match range = Regex.Match(context.Request.Headers["Range"] ?? string.Empty, @"^bytes=(\d+)-(\d*)$");
            if (range.Success)
            {
                from = long.Parse(range.Groups[1].Value);
                if (range.Groups[2].Value.Length > 0)
                {
                    to = Math.Min(to, long.Parse(range.Groups[2].Value));
                }
                // A range whose last byte comes before its first byte gets 416 here, where the
                // HTTP range standard has a server ignore such a header and send the whole file
                // with 200.
                if (from >= length || from > to)
                {
                    response.StatusCode = 416;
                    response.AddHeader("Content-Range", "bytes */" + length);
                    return true;
                }
                response.StatusCode = 206;
                response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", from, to, length));
            }

            response.AddHeader("Accept-Ranges", "bytes");
            response.ContentType = file.EndsWith(".jpg") ? "image/jpeg" : file.EndsWith(".m4a") ? "audio/mp4" : "video/mp4";
            response.ContentLength64 = to - from + 1;
            using (FileStream stream = File.OpenRead(file))
            {
                stream.Position = from;
                var block = new byte[BlockSize];
                for (long left = to - from + 1; left > 0; )
                {
                    int read = stream.Read(block, 0, (int)Math.Min(BlockSize, left));
                    response.OutputStream.Write(block, 0, read);
                    left -= read;
                    if (left > 0)
                    {
                        Thread.Sleep(BlockPause);
                    }
                }
            }
            return true;
        }
    }
}
