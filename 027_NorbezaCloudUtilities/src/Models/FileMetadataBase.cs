/*
 * Common file fields for owned and shared file records: identifier, name, access level, owner
 * identifier, version and modification time.
 */
using System;

namespace Norbeza.Cloud.Utilities.Models
{
	public abstract class FileMetadataBase
	{
		public string Id { get; set; }
		public string FileName { get; set; }
		public int Access { get; set; }
		public string Owner { get; set; }
		public string VersionId { get; set; }
		public DateTime Modified { get; set; }
	}
}
