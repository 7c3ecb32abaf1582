namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
    /// <summary>
    /// Marks found in Winsign marking text.
    /// </summary>
    internal static class Str
    {
        /// <summary>
        /// Starts marking text kept as rich text; WinsignRtfParser reads it from there.
        /// </summary>
        public const string FormatSequenceMark = @"{\rtf";
    }
}
