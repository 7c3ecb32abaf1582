/*
 * Exception type for failed operations, with factory methods that either wrap a Win32 error code
 * in an inner Win32Exception or mark the exception as a cancellation through IsCanceled.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Ralsalor.Core.Printing
{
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

        public static ApiException Win32(string message)
        {
            // Reads the last Win32 error recorded for the calling thread, so this must run right
            // after the failing platform call, before another call can reset that value.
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
