namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Rotation and mirroring applied to a component's content.
    /// </summary>
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
        HorizontalVertical = 2,
        VerticalMirrored = 3,
        HorizontalMirrored = 4,
        // T-series (tube printer) values, used by Ralsalor.Printers.TSeries.
        Degree0 = 5,
        Degree90 = 6,
        Degree270 = 7,
        // Used by Ralsalor.Business (MarkingDocumentTransformer).
        Vertical90 = 8,
        Horizontal180 = 9,
        // Text directions the component view models of Ralsalor.Markers.Components read.
        Normal = 10,
        Center = 11,
        Right = 12,
        Up = 13,
        Down = 14,
        Left = 15,
        // The names Ralsalor.DataImport gives the two mirrored orientations.
        MirrorBottomUp = VerticalMirrored,
        MirrorLeftRight = HorizontalMirrored
    }
}
