namespace Ralsalor.Printing.MkSeriesDevices.Responses
{
    /// <summary>
    /// The printer's answer to the extended status query (ESC z).
    /// </summary>
    public class ExtendedPrinterStatus
    {
        public ExtendedPrinterStatus(bool isReady, bool isPrintHeadOpen)
        {
            IsReady = isReady;
            IsPrintHeadOpen = isPrintHeadOpen;
        }

        public bool IsReady { get; }

        public bool IsPrintHeadOpen { get; }
    }
}
