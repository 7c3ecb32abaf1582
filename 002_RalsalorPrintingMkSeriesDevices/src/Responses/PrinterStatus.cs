namespace Ralsalor.Printing.MkSeriesDevices.Responses
{
    /// <summary>
    /// The printer's answer to the status query (ESC s): ready or busy, the error code, the label
    /// counter and the error flag.
    /// </summary>
    public class PrinterStatus
    {
        public PrinterStatus(bool isReady, ErrorType error, int labelsPrinted, bool hasError)
        {
            IsReady = isReady;
            Error = error;
            LabelsPrinted = labelsPrinted;
            HasError = hasError;
        }

        public bool IsReady { get; }

        /// <summary>
        /// A printer that is not ready is performing an operation.
        /// </summary>
        public bool IsPrinting => !IsReady;

        public ErrorType Error { get; }

        public int LabelsPrinted { get; }

        public bool HasError { get; }
    }
}
