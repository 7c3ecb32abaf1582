/*
 * Pairs a payload with a success flag; the service's failed calls still return a non-null fallback
 * payload.
 */
namespace Norbeza.Cloud.Utilities.Models
{
	public class OperationResult<T>
	{
		public OperationResult(T data, bool isSuccess)
		{
			Data = data;
			IsSuccess = isSuccess;
		}

		public T Data { get; set; }

		public bool IsSuccess { get; set; }
	}
}
