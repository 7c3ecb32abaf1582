/*
 * Pairs an image's string id with its raw bytes.
 */
namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudImage : Abstract.ICloudImage
    {
        public string Id { get; set; }
        public byte[] ImageData { get; set; }
    }
}
