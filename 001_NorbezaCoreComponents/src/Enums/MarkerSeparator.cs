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
        // T-series (tube printer) names, used by Ralsalor.Printers.TSeries, of the stored values.
        HalfCutSpaceLine = HalfCut,
        NoSpaceNoLine = None,
        NoSpaceLine = Line,
        SpaceNoLine = Dotted,
        // Read by the T1000 (Edge) and T2000 (Top) half-cut commands.
        Edge = 8,
        Top = 9,
        // The half cut the T-series module stores by default (ribbon, commands, cutter media).
        Enabled = HalfCut,
        Cutter = HalfCut,
        // The separator lines Ralsalor.NavigatorPane draws in the marker preview.
        Dot = Dotted,
        Solid = Line,
        Dash = HalfCut,
        LongDash = 10
    }
}
