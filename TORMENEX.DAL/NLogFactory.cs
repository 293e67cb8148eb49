/*
 * Routes NHibernate's internal logging to NLog: each requested logger wraps an NLog logger named
 * by the key or by the type's full name.
 */
using NHibernate;
using NLog;

namespace TORMENEX.DAL
{
    public class NLogFactory : ILoggerFactory
    {
        public IInternalLogger LoggerFor(System.Type type)
        {
            return new NLogLogger(LogManager.GetLogger(type.FullName));
        }

        public IInternalLogger LoggerFor(string keyName)
        {
            return new NLogLogger(LogManager.GetLogger(keyName));
        }
    }
}
