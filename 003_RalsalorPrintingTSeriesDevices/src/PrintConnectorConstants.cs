namespace Ralsalor.Printing.TSeriesDevices
{
    /// <summary>
    /// Registration names of the print connectors of this module.
    /// </summary>
    public static class PrintConnectorConstants
    {
        public const string RalsalorPrintConnector = nameof(RalsalorPrintConnector);
    }
}
