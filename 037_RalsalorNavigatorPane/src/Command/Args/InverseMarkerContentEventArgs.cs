namespace Ralsalor.NavigatorPane.Command.Args
{
    /// <summary>
    /// What to do with the inversion indicator when inverting.
    /// </summary>
    public enum InversionIndicatorOptions
    {
        None,
        Remove,
        Switch
    }

    /// <summary>
    /// Whether inversion changes the current marker or the added one.
    /// </summary>
    public enum InversionMarkerOptions
    {
        ChangeCurrent,
        ChangeAdded,
        None
    }

    /// <summary>
    /// Settings of a content inversion: the indicator text, which of its occurrences to invert
    /// around, and what to do with the indicator and the marker.
    /// </summary>
    public class InverseMarkerContentEventArgs
    {
        public int Occurrence { get; set; }

        public string Indicator { get; set; }

        public InversionIndicatorOptions InversionIndicatorOption { get; set; }

        public InversionMarkerOptions InversionMarkerOption { get; set; }
    }
}
