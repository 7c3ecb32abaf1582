/*
 * Describes a printer by name and device path. IsDisabled can be set, but CanDisable can only be
 * read.
 */
namespace Ralsalor.Core.Printing
{
    public interface IPrinterInfo
    {
        string Name { get; }

        string DevicePath { get; }

        bool CanDisable { get; }

        bool IsDisabled { get; set; }
    }
}
