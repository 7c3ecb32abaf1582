/*
 * Returns the size of the file at a given path as a long.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IFileHelperService
    {
        long GetFileSizeFromFilePath(string filePath);
    }
}
