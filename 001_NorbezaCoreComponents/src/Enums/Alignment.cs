namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Horizontal placement of content within its area.
    /// </summary>
    public enum Alignment
    {
        Left = 0,
        Center = 1,
        CenterAll = 2,
        Right = 3,
        // Used by Ralsalor.Business (MarkingDocumentTransformer).
        Justify = 4,
        // Used by Ralsalor.Markers.Components (TextBoxComponentViewModel).
        BlockJustify = 5,
        // The names Ralsalor.Printing.TSeriesDevices offers in its ribbon and imports with.
        CenterContent = Center,
        CenterLines = CenterAll,
        TopLeft = Left,
        TopRight = Center,
        MiddleCenter = CenterAll
    }
}
