/*
 * Holds a cloud file's id, name, version id and numeric access level as settable properties.
 */
namespace Ralsalor.Cloud.Models
{
    public class CloudFileInfo
    {
        public string Id { get; set; }
        public string FileName { get; set; }
        public string VersionId { get; set; }
        public int Access { get; set; }
    }
}
