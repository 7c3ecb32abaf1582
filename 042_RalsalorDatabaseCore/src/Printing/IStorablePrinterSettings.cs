namespace Ralsalor.Database.Core.Printing
{
    /// <summary>
    /// Base of the printer settings that a print settings service stores per device and media
    /// dimension; each family's settings type adds its own values.
    /// </summary>
    public interface IStorablePrinterSettings
    {
    }
}
