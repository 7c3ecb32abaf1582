/*
 * Adapts the logging facade to log4net with a logger named after this class. Exception writes at
 * Error level, and Warn, Debug and Info write at their matching levels. Each one-argument overload
 * passes a null exception to its two-argument form.
 */
using Ralsalor.Core.Interaction;
using System;
using log4net;

namespace Ralsalor.CompositePresentation
{
    public class Log4NetLogger : ILoggerFacade
    {
        readonly ILog _logger = LogManager.GetLogger(typeof(Log4NetLogger));

        public void Exception(string message, Exception exception)
        {
            _logger.Error(message, exception);
        }

        public void Exception(string message)
        {
            Exception(message, null);
        }

        public void Warn(string message, Exception exception)
        {
            _logger.Warn(message, exception);
        }

        public void Warn(string message)
        {
            Warn(message, null);
        }

        public void Debug(string message, Exception exception)
        {
            _logger.Debug(message, exception);
        }

        public void Debug(string message)
        {
            Debug(message, null);
        }

        public void Info(string message, Exception exception)
        {
            _logger.Info(message, exception);
        }

        public void Info(string message)
        {
            Info(message, null);
        }
    }
}
