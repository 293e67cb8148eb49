using System;
using NLog;

namespace TORMENEX.Common
{
    /// <summary>
    /// The application's log; entries go to NLog, which the host configures.
    /// </summary>
    public static class Log
    {
        private static readonly Logger logger = LogManager.GetLogger("TORMENEX");

        public static void Error(Exception ex)
        {
            logger.Error(ex);
        }

        public static void Debug(string message)
        {
            logger.Debug(message);
        }
    }
}
