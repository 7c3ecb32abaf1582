namespace MarkOnline.Core.Enums
{
    /// <summary>
    /// How a plate is mounted (PlateMediaDimension).
    /// Stored by number in the settings database; the code names no single value.
    /// </summary>
    public enum MountingType
    {
    }
}
