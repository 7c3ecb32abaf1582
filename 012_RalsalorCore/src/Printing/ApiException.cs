using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Ralsalor.Core.Printing
{
    using System;

    /// <summary>
    /// A failed call to a printer's interface; IsCanceled marks one the user cancelled.
    /// </summary>
    [Serializable]
    public class ApiException : Exception
    {
        public bool IsCanceled { get; private set; }

        public ApiException()
        {
        }

        protected ApiException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        public ApiException(string message)
            : base(message)
        {
        }

        public ApiException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Reads the last Win32 error, so call it right after the failing native call.
        /// </summary>
        public static ApiException Win32(string message)
        {
            return Win32(message, Marshal.GetLastWin32Error());
        }

        public static ApiException Win32(string message, int errorCode)
        {
            return new ApiException(message, new Win32Exception(errorCode));
        }

        public static ApiException Canceled(string message)
        {
            return new ApiException(message) { IsCanceled = true };
        }
    }
}
