namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Character spacing for text.
    /// </summary>
    public enum Spacing
    {
        Standard = 0,
        Narrow = 1,
        Wide = 2,
        // T-series (tube printer) names, used by Ralsalor.Printers.TSeries and
        // Ralsalor.Printing.TSeriesDevices: T-series templates store 1 as the normal spacing.
        Normal = Narrow,
        Condensed = Standard,
        Slim = Wide,
        // The Winsign import's names (character spacing 0, 5 and 10).
        OverlappingChars = Standard,
        NormalChars = Narrow,
        WiderChars = Wide
    }
}
