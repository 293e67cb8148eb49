// Stand-in for the vendor's shop, a billing service that is not rebuilt: the program's Purchase
// licence command opens its page (the address comes from the TORMENEX_SHOP_URL setting; the real
// shop's address is not in the program in plain text). Every page it serves says the order is
// unpaid; it sells nothing and issues no licence.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace Shop
{
    public sealed class StandInShop : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string BaseUrl { get; private set; }

        public static StandInShop Start(int port)
        {
            var shop = new StandInShop { BaseUrl = string.Format("http://127.0.0.1:{0}/", port) };
            shop.listener.Prefixes.Add(shop.BaseUrl);
            shop.listener.Start();
            new Thread(shop.Listen) { IsBackground = true }.Start();
            return shop;
        }

        public void Dispose()
        {
            listener.Close();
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
                byte[] page = Encoding.UTF8.GetBytes("<html><body>Order: unpaid</body></html>");
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.OutputStream.Write(page, 0, page.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Runs the stand-in until the process is stopped; the only argument is the port (8090).
        /// </summary>
        public static void Main(string[] args)
        {
            using (var shop = Start(args.Length > 0 ? int.Parse(args[0]) : 8090))
            {
                Console.WriteLine("Shop stand-in at {0}; start the program with TORMENEX_SHOP_URL={0}", shop.BaseUrl);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
