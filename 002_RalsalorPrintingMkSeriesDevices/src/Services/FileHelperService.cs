/*
 * Returns a file's size in bytes, as reported by FileInfo.
 */
using System.IO;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class FileHelperService : IFileHelperService
    {
        public long GetFileSizeFromFilePath(string filePath)
        {
            return new FileInfo(filePath).Length;
        }
    }
}
