/*
 * Result of a device exchange. The public constructor marks the data as successful, while the
 * shared Faulted instance reports failure with an empty byte array.
 */
namespace Ralsalor.Core.Models
{
    public class DeviceResponse : IDeviceResponse
    {
        public bool Success { get; set; }

        public byte[] Data { get; set; }

        private DeviceResponse()
        {
        }

        public DeviceResponse(byte[] data)
        {
            Data = data;
            Success = true;
        }


        public static DeviceResponse Faulted = new DeviceResponse
        {
            Success = false,
            Data = new byte[0]
        };
    }
}
