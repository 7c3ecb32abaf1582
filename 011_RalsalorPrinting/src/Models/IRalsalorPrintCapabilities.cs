namespace Ralsalor.Printing.Models
{
    /// <summary>
    /// The A4 (else card) page size and printable-area origin of a print queue; the sizes are null
    /// when the queue has neither.
    /// </summary>
    public interface IRalsalorPrintCapabilities
    {
        double? OrientedPageMediaHeight { get; }

        double? OrientedPageMediaWidth { get; }

        double? OriginHeight { get; }

        double? OriginWidth { get; }

        bool SupportsA4 { get; }

        /// <summary>
        /// Whether the queue offers the credit card size (card printers).
        /// </summary>
        bool SupportsCards { get; }
    }
}
