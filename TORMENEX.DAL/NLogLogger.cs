/*
 * Adapts NHibernate's internal logging interface onto one NLog Logger, so NHibernate's own
 * messages go out through whatever NLog is configured to do. Every level check and every write is
 * passed straight to the wrapped logger, and the class keeps no state besides it.
 */
using System;
using NHibernate;
using NLog;

namespace TORMENEX.DAL
{
    /// <summary>
    /// One NHibernate logger written to an NLog logger.
    /// </summary>
    public class NLogLogger : IInternalLogger
    {
        private readonly Logger logger;

        public NLogLogger(Logger logger)
        {
            this.logger = logger;
        }

        public bool IsErrorEnabled { get { return logger.IsErrorEnabled; } }
        public bool IsFatalEnabled { get { return logger.IsFatalEnabled; } }
        public bool IsDebugEnabled { get { return logger.IsDebugEnabled; } }
        public bool IsInfoEnabled { get { return logger.IsInfoEnabled; } }
        public bool IsWarnEnabled { get { return logger.IsWarnEnabled; } }

        public void Error(object message) { logger.Error(message); }
        /// <summary>
        /// NLog takes the exception first and a string message, so the object message is turned
        /// into text with Convert.ToString; a null message becomes an empty string. The other
        /// overloads taking an exception do the same.
        /// </summary>
        public void Error(object message, Exception exception) { logger.Error(exception, Convert.ToString(message)); }
        /// <summary>
        /// The format and its arguments reach NLog unformatted, so the text is only built if NLog
        /// writes at this level; the other Format methods behave the same way.
        /// </summary>
        public void ErrorFormat(string format, params object[] args) { logger.Error(format, args); }
        public void Fatal(object message) { logger.Fatal(message); }
        public void Fatal(object message, Exception exception) { logger.Fatal(exception, Convert.ToString(message)); }
        public void Debug(object message) { logger.Debug(message); }
        public void Debug(object message, Exception exception) { logger.Debug(exception, Convert.ToString(message)); }
        public void DebugFormat(string format, params object[] args) { logger.Debug(format, args); }
        public void Info(object message) { logger.Info(message); }
        public void Info(object message, Exception exception) { logger.Info(exception, Convert.ToString(message)); }
        public void InfoFormat(string format, params object[] args) { logger.Info(format, args); }
        public void Warn(object message) { logger.Warn(message); }
        public void Warn(object message, Exception exception) { logger.Warn(exception, Convert.ToString(message)); }
        public void WarnFormat(string format, params object[] args) { logger.Warn(format, args); }
    }
}
