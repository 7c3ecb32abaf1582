namespace Ralsalor.Business.MarkerComponents {
    /// <summary>
    /// Whether a length is computed automatically or set explicitly.
    /// </summary>
    public enum LengthMode
    {
        Auto = 0,
        Custom = 1
    }
}
