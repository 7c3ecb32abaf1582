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
        // T-series (tube printer) values, used by Ralsalor.Printers.TSeries.
        Fixed = 3,
        // The condensed width that Ralsalor.DataImport leaves out of its font width choices.
        Condensed = 4
    }
}
