namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Horizontal compression applied to the font.
    /// </summary>
    public enum FontWidth
    {
        Standard = 0,
        Narrow = 1,
        SemiNarrow = 2,
        // T-series (tube printer) names, used by Ralsalor.Printers.TSeries and
        // Ralsalor.Printing.TSeriesDevices: the narrow width prints the fixed-pitch font, and the
        // Winsign import's widths 1000 and 500 are the standard and the narrow one.
        Fixed = Narrow,
        One = Narrow,
        Bold = Standard,
        Normal = Narrow,
        // The condensed width that Ralsalor.DataImport leaves out of its font width choices.
        Condensed = 4
    }
}
