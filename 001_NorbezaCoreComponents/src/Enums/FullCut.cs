namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Whether the full cut happens only at the end or after each set.
    /// </summary>
    public enum FullCut
    {
        EndOnly = 0,
        EachSet = 1,
        // T-series (tube printer) values, used by Ralsalor.Printers.TSeries.
        SpaceNoLine = 2,
        NoSpaceNoLine = 3
    }
}
