/*
 * Raw bytes a device returned, paired with a success flag.
 */
namespace Ralsalor.Core.Models
{
    public interface IDeviceResponse
    {
        byte[] Data { get; set; }
        bool Success { get; set; }
    }
}
