/*
 * One image entry of a cloud project: a string Id and raw bytes.
 */
namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudImage
    {
        string Id { get; set; }
        byte[] ImageData { get; set; }
    }
}
