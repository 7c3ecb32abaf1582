namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// How adjacent markers are separated.
    /// </summary>
    public enum MarkerSeparator
    {
        None = 0,
        HalfCut = 1,
        Line = 2,
        Dotted = 3,
        // T-series (tube printer) values, used by Ralsalor.Printers.TSeries.
        HalfCutSpaceLine = 4,
        NoSpaceNoLine = 5,
        NoSpaceLine = 6,
        SpaceNoLine = 7,
        // Read by the T1000 (Edge) and T2000 (Top) half-cut commands.
        Edge = 8,
        Top = 9
    }
}
