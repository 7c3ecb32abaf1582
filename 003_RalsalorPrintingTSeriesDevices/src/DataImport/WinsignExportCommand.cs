namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
    /// <summary>
    /// Values the Winsign import writes into the imported columns.
    /// </summary>
    internal static class WinsignExportCommand
    {
        /// <summary>
        /// The marker width for automatic length: 0, which the width check accepts as automatic.
        /// </summary>
        public const string WinAutomatic = "0";
    }
}
