/*
 * Carries proxy server, port and credentials exactly as passed to the constructor.
 */
using System;

namespace TORMENEX.Model.DomainModels.Common
{
    public class InternetProxy
    {
        public string Server { get; set; }
        public int? Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public InternetProxy(string server, int? port, string userName, string password)
        {
            Server = server;
            Port = port;
            UserName = userName;
            Password = password;
        }
        /// <summary>
        /// Static hook for callers to get the current proxy settings; null until assigned.
        /// </summary>
        public static Func<InternetProxy> InternetProxyResolver;
    }
}
