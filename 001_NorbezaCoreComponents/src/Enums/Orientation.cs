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
        // T-series (tube printer) names, used by Ralsalor.Printers.TSeries and
        // Ralsalor.Printing.TSeriesDevices (ribbon; Winsign directions '0'..'2' are the printer's).
        Degree0 = Horizontal,
        Degree90 = HorizontalVertical,
        Degree270 = Vertical,
        Hor_Hor = Horizontal,
        Ver_Ver = Vertical,
        Hor_Ver = HorizontalVertical,
        Forward = Horizontal,
        Reverse = HorizontalVertical,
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
