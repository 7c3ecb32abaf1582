/*
 * Adds ownership and sharing flags to the common file metadata fields.
 */
namespace Norbeza.Cloud.Utilities.Models
{
	public class FileMetadata : FileMetadataBase
	{
		public bool IsOwned { get; set; }
		public bool IsShared { get; set; }
	}
}
