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
        // T-series (tube printer) values, used by Ralsalor.Printers.TSeries.
        Pitch = 2,
        Millimeter = 3,
        // Used by Ralsalor.Business (MarkingDocumentTransformer).
        Relative = 4
    }
}
