namespace Ralsalor.Printing.Models
{
    /// <summary>
    /// The A4 page size and printable-area origin of a print queue; the sizes are null when the
    /// queue has no A4.
    /// </summary>
    public interface IRalsalorPrintCapabilities
    {
        double? OrientedPageMediaHeight { get; }

        double? OrientedPageMediaWidth { get; }

        double? OriginHeight { get; }

        double? OriginWidth { get; }

        bool SupportsA4 { get; }
    }
}
