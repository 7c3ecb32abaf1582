namespace Ralsalor.Core.Printing
{
    /// <summary>
    /// Result of changing the printer: unavailable, available, or available only after the document
    /// is transformed.
    /// </summary>
    public enum PrinterChangeModes
    {
        Unavailable = 0,
        Available = 1,
        TransformRequired = 2,
        // The names the T-series navigator connector (Ralsalor.Printing.TSeriesDevices) returns.
        NotSupported = Unavailable,
        SupportingAll = Available,
        NotSupportingSize = TransformRequired,
        // The names Ralsalor.NavigatorPane reads.
        CannotChange = Unavailable,
        PrinterChange = Available,
        Transform = TransformRequired,
        // The names the engraving devices' navigator connector (Ralsalor.Printing.EngravingDevices) returns.
        PartialChange = Available,
        NoChange = Unavailable,
        // The names the Zebra navigator connector (Ralsalor.Printing.ZebraSeriesDevices) returns.
        IgnoreMarkersWithoutLabelTemplate = Available,
        None = Unavailable,
        // The name the Epson navigator connector (Ralsalor.Printing.EpsonDevices) returns.
        ChangeToMarker = Available
    }
}
