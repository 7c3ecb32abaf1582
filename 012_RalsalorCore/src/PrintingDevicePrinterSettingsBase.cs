namespace Ralsalor.Core
{
    /// <summary>
    /// Base of the printer settings of a printing device. The Epson printing service imports its
    /// static members (using static); it uses none, so it declares none.
    /// </summary>
    public abstract class PrintingDevicePrinterSettingsBase
    {
    }
}
