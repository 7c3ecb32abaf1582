namespace Ralsalor.Common.Models.Barcodes
{
    /// <summary>
    /// Represents a result of the validation process
    /// </summary>
    public interface IBarcodeValidationResult
    {
        /// <summary>
        /// False if invalid
        /// </summary>
        bool Success { get; }

        /// <summary>
        /// Barcode errors
        /// </summary>
        BarcodeErrorType ErrorType { get; }
    }

    /// <summary>
    /// GS1 parsers return this richer result, which adds an application identifier to success and
    /// error type.
    /// </summary>
    public interface IGs1BarcodeValidationResult : IBarcodeValidationResult
    {
        string ApplicationIdentifier { get; }
    }
}
