/*
 * Pairs a file's raw bytes with its list of log entries; both are set once in the constructor and
 * read-only afterwards.
 */
using System.Collections.Generic;

namespace Ralsalor.Cloud.Models
{
    public class CloudFileContent
    {
        public CloudFileContent(byte[] bytes, List<FileLogModel> logs)
        {
            Bytes = bytes;
            Logs = logs;
        }

        public byte[] Bytes { get; }

        public List<FileLogModel> Logs { get; }
    }
}
