/*
 * Holds total and used storage sizes, plus whether the storage request was refused as Forbidden.
 */
namespace Norbeza.Cloud.Utilities.Models
{
	public class CloudStorageInfo
	{
		public bool IsForbidden { get; set; }
		public long StorageSize { get; set; }
		public long UsedStorageSize { get; set; }
	}
}
