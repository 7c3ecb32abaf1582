/*
 * Converts attribute names given as strings into values of a Windows-style flags enum. The result
 * is either an array of enum values or one byte folded from the value's bits. The two methods are
 * independent and keep no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ralsalor.Printing.File
{
    public class FileAttributes : IFileAttributes
    {
        [FlagsAttribute]
        public enum WinFileAttributes
        {
            ReadOnly = 0x0001,
            Hidden = 0x0002,
            System = 0x0004,
            Directory = 0x0010,
            Archive = 0x0020,
            Device = 0x0040,
            Normal = 0x0080,
            Temporary = 0x0100,
            SparseFile = 0x0200,
            ReparsePoint = 0x0400,
            Compressed = 0x0800,
            Offline = 0x1000,
            NotContentIndexed = 0x2000,
            Encrypted = 0x4000,
            Overlapped = 0x40000000,
            NoBuffering = 0x20000000,
            RandomAccess = 0x10000000,
            SequentialScan = 0x08000000,
            DeleteOnClose = 0x04000000,
            BackupSemantics = 0x02000000,
            PosixSemantics = 0x01000000,
            OpenReparsePoint = 0x00200000,
            OpenNoRecall = 0x00100000,
            FirstPipeInstance = 0x00080000
        }
        public WinFileAttributes[] GetFlagEnum(string[] value)
        {
            List<WinFileAttributes> fileAttributes = new List<WinFileAttributes>();
            foreach (var item in value)
            {
                if (item != null)
                {
                    // Null entries are skipped, but a name that fails to parse still adds the
                    // default value 0, which matches no named member.
                    Enum.TryParse(item, out WinFileAttributes winFile);
                    fileAttributes.Add(winFile);
                }
            }
            return fileAttributes.ToArray();
        }

        public byte GetByteFlag(string value)
        {
            // A null or unparsable name leaves winFile at 0, so the method returns 0.
            Enum.TryParse(value, out WinFileAttributes winFile);
            // XORs the four bytes of the int value: Archive 0x20 gives 0x20, Overlapped 0x40000000
            // gives 0x40, and Temporary 0x100 gives 0x01, the same byte as ReadOnly.
            return BitConverter.GetBytes((int)winFile).
                Aggregate((byte)0, (current, next) => (byte)(current ^ next));
        }
    }
}
