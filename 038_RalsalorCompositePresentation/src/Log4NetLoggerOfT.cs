/*
 * Carries Microsoft.Extensions.Logging calls over to log4net. Each level is mapped to a log4net
 * level and checked against it before the message is built.
 */
using System;
using log4net;
using Microsoft.Extensions.Logging;

namespace Ralsalor.CompositePresentation
{
    /// <summary>
    /// The ILogger&lt;T&gt; the services ask for, writing to log4net under the name of T; scopes are
    /// not kept.
    /// </summary>
    public class Log4NetLogger<T> : ILogger<T>
    {
        /// <summary>
        /// The logger is named after T, so log4net's settings can pick its level.
        /// </summary>
        private readonly ILog _log = LogManager.GetLogger(typeof(T));

        public IDisposable BeginScope<TState>(TState state)
        {
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Trace:
                case LogLevel.Debug:
                    // Trace and Debug both go to log4net's debug level.
                    return _log.IsDebugEnabled;
                case LogLevel.Information:
                    return _log.IsInfoEnabled;
                case LogLevel.Warning:
                    return _log.IsWarnEnabled;
                case LogLevel.Error:
                    return _log.IsErrorEnabled;
                case LogLevel.Critical:
                    return _log.IsFatalEnabled;
                default:
                    // LogLevel.None and any unknown level are off, so Log writes nothing for them.
                    return false;
            }
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // The check comes first, so the formatter does not run for a level that is off.
            if (!IsEnabled(logLevel))
            {
                return;
            }

            // The formatter gets the exception, and log4net gets it again beside the message.
            var message = formatter(state, exception);
            switch (logLevel)
            {
                case LogLevel.Trace:
                case LogLevel.Debug:
                    _log.Debug(message, exception);
                    break;
                case LogLevel.Information:
                    _log.Info(message, exception);
                    break;
                case LogLevel.Warning:
                    _log.Warn(message, exception);
                    break;
                case LogLevel.Error:
                    _log.Error(message, exception);
                    break;
                case LogLevel.Critical:
                    _log.Fatal(message, exception);
                    break;
            }
        }
    }
}
