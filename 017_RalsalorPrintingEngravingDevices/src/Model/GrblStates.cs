/*
 * Names controller machine states, with Unknown at zero as the default.
 */
namespace Ralsalor.Printing.EngravingDevices.Model;
public enum GrblStates
{
    Unknown = 0,
    Alarm = 1,
    Idle = 2,
    Jog = 3,
    Home = 4,
    Check = 5,
    Cycle = 6,
    Hold = 7,
    SafetyDoor = 8,
    Sleep = 9,
    Run = 10,
}
