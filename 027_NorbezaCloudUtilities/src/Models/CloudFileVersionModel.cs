/*
 * Pairs a version identifier with the identifier of the file it belongs to.
 */
namespace Norbeza.Cloud.Utilities.Models
{
	public class CloudFileVersionModel
	{
		public string VersionId { get; set; }
		public string FileId { get; set; }
	}
}
