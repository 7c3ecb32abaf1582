namespace Ralsalor.Common.Models.Barcodes
{
    /// <summary>
    /// Represents possible barcode error types
    /// </summary>
    public enum BarcodeErrorType
    {
        /// <summary>
        /// Anything is okay
        /// </summary>
        None = 0,

        /// <summary>
        /// No content to encode
        /// </summary>
        NoContent,

        /// <summary>
        /// Content is too long
        /// </summary>
        Length,

        /// <summary>
        /// contained string is not correct
        /// </summary>
        ContentFault,

        /// <summary>
        /// Value check failed without a more specific reason
        /// </summary>
        ValidationFailed
    }
}
