/*
 * Metadata for a file the caller does not own, with the owner's email looked up from company
 * users.
 */
namespace Norbeza.Cloud.Utilities.Models
{
	public class SharedFileMetadata : FileMetadataBase
	{
		public string OwnerEmail { get; set; }
	}
}
