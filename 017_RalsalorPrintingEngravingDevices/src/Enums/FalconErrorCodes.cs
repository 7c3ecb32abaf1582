/*
 * Names device error codes by explicit number, with zero meaning no error.
 */
namespace Ralsalor.Printing.EngravingDevices.Enums;
public enum FalconErrorCodes
{
    None = 0,
    AbnormalAngleData = 1,
    NoGCodeOnExternalCard = 2,
    HighCpuTemperature = 14,
    UnsealedState = 24,
    AbnormalAirPump = 25
}
