namespace Ralsalor.Core.Enums
{
    /// <summary>
    /// Kind of output device.
    /// </summary>
    public enum DeviceTypes
    {
        Printer = 0,
        Engraver,
        // The names the USB device searcher is asked with: marking printers and laser engravers.
        Marking = Printer,
        Laser = Engraver
    }
}
