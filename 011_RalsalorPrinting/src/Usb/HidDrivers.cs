namespace Ralsalor.Printing.Usb
{
    /// <summary>
    /// Markers that USB device paths carry for devices driven as HID devices rather than as
    /// printers.
    /// </summary>
    public static class HidDrivers
    {
        /// <summary>
        /// Found in the serial part of the device path of a POS printer under the CODI USB driver.
        /// </summary>
        public const string CodiUsbPosPrinterDriver = "CODIUSBPOS";
    }
}
