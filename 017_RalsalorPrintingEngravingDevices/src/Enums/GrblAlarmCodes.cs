/*
 * Names alarm codes one to nine by explicit value, with None at zero meaning no alarm.
 */
namespace Ralsalor.Printing.EngravingDevices.Enums;
public enum GrblAlarmCodes
{
    None = 0,
    HardLimit = 1,
    SoftLimitAlarm = 2,
    ResetInMotion = 3,
    InvalidProbeState = 4,
    ProbeDidNotContactWork = 5,
    HomingCycleReset = 6,
    DoorOpenedDuringHoming = 7,
    PullOffFailedToClearLimitSwitch = 8,
    CouldNotFindLimitSwitch = 9
}
