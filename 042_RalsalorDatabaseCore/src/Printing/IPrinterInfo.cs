/*
 * Names a printer and its device path, and tracks whether it is disabled.
 */
namespace Ralsalor.Database.Core.Printing
{
    public interface IPrinterInfo
    {
        string Name { get; }
        string DevicePath { get; }

        bool CanDisable { get; }
        bool IsDisabled { get; set; }
    }
}
