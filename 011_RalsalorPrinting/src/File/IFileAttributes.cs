/*
 * Declares how attribute names become enum values or single-byte flags.
 */
using static Ralsalor.Printing.File.FileAttributes;

namespace Ralsalor.Printing.File
{
    public interface IFileAttributes
    {
        FileAttributes.WinFileAttributes[] GetFlagEnum(string[] value);
        byte GetByteFlag(string value);
    }
}
