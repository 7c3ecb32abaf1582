/*
 * Returns a file's size in bytes, read through FileInfo from the given path.
 */
using System.IO;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class FileHelperService : IFileHelperService
    {
        public long GetFileSizeFromFilePath(string filePath)
        {
            return new FileInfo(filePath).Length;
        }
    }
}
