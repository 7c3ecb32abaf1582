/*
 * Describes a connection to a cloud file: its id, version, name, read-only and ownership flags,
 * and a local temporary JSON path built from the id.
 */
using System;
using System.IO;
using Ralsalor.Business.Model.Connection;

namespace Ralsalor.Cloud.Models.Connection
{
    public class CloudConnectionData : IConnectionData
    {
        public CloudConnectionData()
        {
            // Every other constructor chains here, so Type is always set; subclasses overwrite it
            // after this runs.
            Type = ConnectionType.Cloud;
        }

        /// <summary>
        /// Passes false for ownership; updateCacheDocuments also stays false through its default.
        /// </summary>
        public CloudConnectionData(string fileId, string versionId, string fileName, int access)
            : this(fileId, versionId, fileName, access, false)
        {
        }

        /// <summary>
        /// updateCacheDocuments is set by the cloud Save As, which reopens the file it has just
        /// written.
        /// </summary>
        public CloudConnectionData(string fileId, string versionId, string fileName, int access, bool hasOwnership = false,
            bool updateCacheDocuments = false) : this()
        {
            FileId = fileId;
            VersionId = versionId;
            FileName = fileName;
            // Only access value 1 makes the connection read-only; 0 or any other value leaves it
            // writable.
            IsReadonly = access == 1;
            HasOwnership = hasOwnership;
            UpdateCacheDocuments = updateCacheDocuments;
            // Example: fileId "abc" gives "<temp folder>\abc.json", so two connections with the
            // same id point at the same local file.
            FilePath = Path.Combine(Path.GetTempPath(), fileId + ".json");
        }

        public ConnectionType Type { get; protected set; }

        public string FileId { get; set; }

        public string VersionId { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        public bool IsReadonly { get; set; }

        public bool HasOwnership { get; set; }

        public bool UpdateCacheDocuments { get; set; }

        public Stream Lock { get; set; }
    }
}
