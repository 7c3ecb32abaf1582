namespace Ralsalor.Core.Printing
{
    /// <summary>
    /// How copies are ordered: Collated is 0, the default value.
    /// </summary>
    public enum SortingMode
    {
        Collated = 0,
        Uncollated = 1,
        // The T-series names (Ralsalor.Printing.TSeriesDevices) of printing whole sets in turn.
        StackedImages = Collated,
        Series = Collated,
        // The engraving devices' name (Ralsalor.Printing.EngravingDevices) of repeating the whole list per copy.
        InOrder = Collated,
        // The Epson composer's name (Ralsalor.Printing.EpsonDevices) of repeating the whole list per copy.
        File = Collated
    }
}
