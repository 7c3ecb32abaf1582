namespace Ralsalor.Printing.TSeriesDevices
{
    /// <summary>
    /// Registration names of the T-series editor pieces.
    /// </summary>
    public static class TSeriesMarkerConstants
    {
        public const string TSeriesEditorRibbonTabFactory = nameof(TSeriesEditorRibbonTabFactory);
    }
}
