/*
 * Carries the outcome of a GS1 check: whether it passed, the code of the failing element (null
 * when none applies), and the error type.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Common.Models.Barcodes
{
    public class Gs1BarcodeValidationResult : IGs1BarcodeValidationResult
    {
        public Gs1BarcodeValidationResult(bool success, string applicationIdentifier, BarcodeErrorType errorType)
        {
            Success = success;
            ApplicationIdentifier = applicationIdentifier;
            ErrorType = errorType;
        }

        public bool Success { get; }

        public string ApplicationIdentifier { get; }

        public BarcodeErrorType ErrorType { get; }
    }
}
