namespace Ralsalor.Domain
{
    /// <summary>
    /// Values of the media domain that the printer commands name.
    /// </summary>
    public static class DomainConstants
    {
        /// <summary>
        /// The sensor PPQ media is detected with: the gap between labels.
        /// </summary>
        public const string PpqSensor = "RIBBON_GAP";
    }
}
