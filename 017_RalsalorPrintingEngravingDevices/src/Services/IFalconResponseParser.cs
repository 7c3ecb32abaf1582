/*
 * Parses raw device reply bytes into status, GRBL settings and system information objects, with
 * one method per reply type.
 */
using Ralsalor.Printing.EngravingDevices.Model;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public interface IFalconResponseParser
    {
        FalconDeviceStatus Parse(byte[] statusBytes);

        FalconDeviceGrblSettings ParseGrblSettings(byte[] response);

        FalconDeviceInformation ParseSystemInformation(byte[] response);
    }
}
