/*
 * Exception type for import parse failures. The message constructors prefix the given text with
 * "Unable process: ", formatted with the invariant culture.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Ralsalor.Core.DataImport
{
    [Serializable]
    public class WinsignParseException : Exception
    {
        public WinsignParseException()
        {
        }

        /// <summary>
        /// Lets serialization rebuild the exception from SerializationInfo, following the pattern
        /// for [Serializable] exceptions.
        /// </summary>
        protected WinsignParseException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public WinsignParseException(string message) : base(string.Format(
            CultureInfo.InvariantCulture, "Unable process: {0}", message))
        {
        }

        public WinsignParseException(string message, Exception innerException)
            : base(string.Format(
                CultureInfo.InvariantCulture, "Unable process: {0}", message), innerException)
        {
        }
    }
}
