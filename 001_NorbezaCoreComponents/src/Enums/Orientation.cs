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
        Degree270 = 7
    }
}
