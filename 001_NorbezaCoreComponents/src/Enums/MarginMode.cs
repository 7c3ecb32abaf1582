namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Controls how text is fitted, and whether the object's height may grow to fit it.
    /// </summary>
    public enum MarginMode
    {
        /// <summary>
        /// Text will fit in the object's width by changing its height within range determined by bounding box.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Text will fit in the object's width by expanding object's height to rectangle minimum height (unlimited vertical range).
        /// </summary>
        Expansion = 1,
        // T-series (tube printer) names, used by Ralsalor.Printers.TSeries and
        // Ralsalor.Printing.TSeriesDevices: the expanded mode has no side margins.
        Pitch = Normal,
        Millimeter = Expansion,
        CustomExpanded = Expansion,
        AutoArea = Expansion,
        // Used by Ralsalor.Business (MarkingDocumentTransformer).
        Relative = 4
    }
}
