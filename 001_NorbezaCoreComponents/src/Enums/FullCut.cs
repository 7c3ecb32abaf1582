namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Whether the full cut happens only at the end or after each set.
    /// </summary>
    public enum FullCut
    {
        EndOnly = 0,
        EachSet = 1,
        // T-series (tube printer) names, used by Ralsalor.Printers.TSeries, of the stored values.
        SpaceNoLine = EachSet,
        NoSpaceNoLine = EndOnly,
        // The names the T-series ribbon (Ralsalor.Printing.TSeriesDevices) stores.
        AfterWholePrintout = EndOnly,
        AfterEachCopy = EachSet
    }
}
