namespace Ralsalor.Core.Enums
{
    /// <summary>
    /// Kind of output device.
    /// </summary>
    public enum DeviceTypes
    {
        Printer = 0,
        Engraver
    }
}
