/*
 * The base class records success or an error message, and the generic class adds a data payload
 * with conversions to and from T.
 */
namespace Ralsalor.Cloud.Models
{
    public class ServerResponse
    {
        public string Error { get; set; }
        public bool Success { get; protected set; }

        /// <summary>
        /// A response with no arguments counts as a success.
        /// </summary>
        public ServerResponse() : this(true)
        {
        }

        public ServerResponse(bool success)
        {
            Success = success;
        }

        /// <summary>
        /// Passing an error text always marks the response as failed.
        /// </summary>
        public ServerResponse(string error)
        {
            Success = false;
            Error = error;
        }
    }

    public class ServerResponse<T> : ServerResponse
    {
        public T Data { get; set; }

        private static ServerResponse<T> FromData(T data)
        {
            // Built through the parameterless constructor, so Success is true.
            return new ServerResponse<T>
            {
                Data = data,
                Error = null
            };
        }

        public static ServerResponse<T> FromError(string error)
        {
            return new ServerResponse<T>
            {
                Error = error,
                Success = false
            };
        }

        /// <summary>
        /// Returns Data without looking at Success, so a failed response casts to default(T).
        /// </summary>
        public static explicit operator T(ServerResponse<T> response) => response.Data;
        /// <summary>
        /// Lets a method returning ServerResponse&lt;T&gt; simply return a T, which becomes a
        /// successful response.
        /// </summary>
        public static implicit operator ServerResponse<T>(T data) => FromData(data);
    }
}
