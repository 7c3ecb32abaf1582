/*
 * Internal record of a file lock: lock id, locked file, holding user and the time it stays valid
 * until.
 */
using System;

namespace Ralsalor.Cloud.Models
{
    internal class FileLock
    {
        public string Id { get; set; }
        public string FileId { get; set; }
        public string UserId { get; set; }
        public DateTime ValidBefore { get; set; }
    }
}
