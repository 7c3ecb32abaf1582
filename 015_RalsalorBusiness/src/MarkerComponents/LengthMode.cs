namespace Ralsalor.Business.MarkerComponents {
    /// <summary>
    /// Whether a length is computed automatically or set explicitly.
    /// </summary>
    public enum LengthMode
    {
        Auto = 0,
        Custom = 1,
        // The name the T-series ribbon (Ralsalor.Printing.TSeriesDevices) uses for a set length.
        Fixed = Custom
    }
}
