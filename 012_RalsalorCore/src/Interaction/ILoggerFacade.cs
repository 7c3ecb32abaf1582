/*
 * Each of the four severity levels has one overload with an exception and one without, so a caller
 * can log either a plain message or a message with the caught exception attached.
 */
using System;

namespace Ralsalor.Core.Interaction
{
    /// <summary>
    /// Adds logging and debugging messages with additional categorization.
    /// </summary>
    public interface ILoggerFacade
    {
        void Exception(string message, Exception exception);
        void Exception(string message);

        void Warn(string message, Exception exception);
        void Warn(string message);

        void Debug(string message, Exception exception);
        void Debug(string message);

        void Info(string message, Exception exception);
        void Info(string message);
    }
}
