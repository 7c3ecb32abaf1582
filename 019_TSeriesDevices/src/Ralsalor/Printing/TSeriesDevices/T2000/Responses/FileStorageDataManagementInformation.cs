/*
 * Immutable result holding an execution flag, a page size and a format version, built by
 * ParseFileStorageDataManagementInformation in the T2000 command service; all three are set only
 * through the constructor and read through get-only properties.
 */
namespace Ralsalor.Printing.TSeriesDevices.T2000.Responses
{
    public class FileStorageDataManagementInformation
    {

        private readonly bool _executionResult;
        private readonly int _pageSize;
        private readonly int _formatVersion;

        public bool ExecutionResult => _executionResult;

        public int PageSize => _pageSize;

        public int FormatVersion => _formatVersion;

        /// <summary>
        /// No range checks are made, so a zero or negative page size or version is stored exactly
        /// as passed.
        /// </summary>
        public FileStorageDataManagementInformation(bool executionResult, int pageSize, int formatVersion)
        {
            _executionResult = executionResult;
            _pageSize = pageSize;
            _formatVersion = formatVersion;
        }
    }
}
