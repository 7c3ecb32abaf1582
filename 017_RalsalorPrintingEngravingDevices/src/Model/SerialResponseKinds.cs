/*
 * The categories ISerialResponse.Kind can report for a serial reply, from door state and alarms to
 * success and device identity.
 */
namespace Ralsalor.Printing.EngravingDevices.Model
{
    public enum SerialResponseKinds
    {
        DoorState,
        DeviceError,
        GrblError,
        DeviceAlarm,
        Success,
        DeviceStatus,
        SystemMessage,
        AdditionalDeviceErrorInformation,
        None,
        DeviceIdentity
    }
}
