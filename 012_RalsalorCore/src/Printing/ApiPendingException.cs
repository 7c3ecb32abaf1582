/*
 * Plain exception type with the usual constructor set. It includes the protected serialization
 * constructor that a [Serializable] exception uses when it is deserialized; keep that constructor
 * when adding fields.
 */
using System.Runtime.Serialization;

namespace Ralsalor.Core.Printing
{
    using System;

    [Serializable]
    public class ApiPendingException : Exception
    {

        public ApiPendingException()
        {
        }

        protected ApiPendingException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public ApiPendingException(string message)
            : base(message)
        {
        }

        public ApiPendingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
