namespace MarkOnline.Core.Enums
{
    /// <summary>
    /// Kind of a plate (PlateMediaDimension).
    /// Stored by number in the settings database; the code names no single value.
    /// </summary>
    public enum PlateType
    {
    }
}
