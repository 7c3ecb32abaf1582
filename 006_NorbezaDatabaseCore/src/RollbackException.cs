/*
 * Thrown by the session manager when NHibernate reports a transaction error; the original error is
 * kept as the inner exception. It offers the standard exception constructors, including the
 * serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Norbeza.Database.Core
{
    [Serializable]
    public class RollbackException : Exception
    {
        public RollbackException() { }

        public RollbackException(string message)
            : base(message) { }

        public RollbackException(string message, Exception innerException)
            : base(message, innerException) { }

        protected RollbackException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext) { }
    }
}
