/*
 * Groups three file operations: copying without the read-only attribute, creating a stream with a
 * buffer size and FileOptions, and plain copying.
 */
using System.IO;

namespace Ralsalor.Business.Service
{
    public interface IFileServiceFacade
    {
        string CopyWithoutReadOnlyAttribute(string fileName);
        Stream Create(string path, int bufferSize, FileOptions options);
        void Copy(string sourceFileName, string destinationFileName);
    }
}
