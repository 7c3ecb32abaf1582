/*
 * Builds the raw byte commands sent to the device and parses its byte replies into status,
 * settings and information objects. Each of the three parse methods matches one of the three query
 * methods by name.
 */
using Ralsalor.Printing.EngravingDevices.Model;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public interface IFalconNativeCommandService
    {
        byte[] PrinterStatusQuery();

        byte[] PrinterInformationQuery();

        byte[] PrinterGrblSettingsQuery();

        byte[] HomingCycleCommand();

        byte[] FeedHoldCommand();

        byte[] SetInitialGrblSettingsCommand();

        byte[] SetEndingGrblSettingsCommand();

        /// <summary>
        /// Power level and speed are plain ints, and this contract sets no range for them.
        /// </summary>
        byte[] SetPowerLevel(int powerLevel);

        byte[] SetSpeed(int speed);

        byte[] MovementCommand(IMovement movement);

        FalconDeviceStatus ParsePrinterStatusResponse(byte[] response);

        FalconDeviceGrblSettings ParsePrinterGrblSettingsResponse(byte[] response);

        FalconDeviceInformation ParsePrinterInformationResponse(byte[] response);

        byte[] AlarmLockKillCommand();
    }
}
