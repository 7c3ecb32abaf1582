/*
 * Holds the three values read from a file-storage management reply, set once at construction:
 * whether the request succeeded, the page size and the format version.
 */
namespace Ralsalor.Printers.T2000.Responses
{
    public class FileStorageDataManagementInformation
    {
        public bool ExecutionResult { get; }
        public int PageSize { get; }
        public int FormatVersion { get; }

        public FileStorageDataManagementInformation(bool executionResult, int pageSize, int formatVersion)
        {
            ExecutionResult = executionResult;
            PageSize = pageSize;
            FormatVersion = formatVersion;
        }
    }
}
