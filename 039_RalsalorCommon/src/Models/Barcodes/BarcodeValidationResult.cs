/*
 * Immutable validation outcome that pairs a success flag with an error type. The one-argument
 * constructor maps true to None and false to ValidationFailed.
 */
namespace Ralsalor.Common.Models.Barcodes
{
	public class BarcodeValidationResult : IBarcodeValidationResult
	{
		public BarcodeValidationResult(bool success) : this(success, success ? BarcodeErrorType.None : BarcodeErrorType.ValidationFailed)
		{
		}

		public BarcodeValidationResult(bool success, BarcodeErrorType errorType)
		{
			Success = success;
			ErrorType = errorType;
		}

		public bool Success { get; }
		public BarcodeErrorType ErrorType { get; }

		/// <summary>
		/// Single shared instance that the info classes return for null or empty text.
		/// </summary>
		internal static BarcodeValidationResult NoContentFault { get; } = new BarcodeValidationResult(false, BarcodeErrorType.NoContent);
	}
}
