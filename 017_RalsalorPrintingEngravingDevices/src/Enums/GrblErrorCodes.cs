/*
 * Maps numeric error codes reported by the controller to names, with each value set explicitly
 * rather than by position.
 */
namespace Ralsalor.Printing.EngravingDevices.Enums;
public enum GrblErrorCodes
{
    /// <summary>
    /// No member is zero, so default(GrblErrorCodes) matches no name and needs its own handling
    /// wherever it can occur.
    /// </summary>
    CommandLetterNotFound = 1,
    CommandValueInvalidOrMissing = 2,
    DollarSignNotRecognized = 3,
    NegativeValue = 4,
    HomingNotEnabled = 5,
    StepPulseBelowMinimal = 6,
    EepromMemoryFail = 7,
    DollarSignWhenNotIdle = 8,
    InvalidCommandDuringAlarmState = 9,
    HomingDisabledForSoftLimits = 10,
    OverMaximumCharacters = 11,
    ExceedsMaximumStepRate = 12,
    SafetyDoorOpened = 13,
    InvalidLineLength = 14,
    OverMaximumJog = 15,
    IncorrectJogCommand = 16,
    NoPwmOutput = 17,
    /// <summary>
    /// Values jump from 17 to 20, so casting 18 or 19 gives an enum value with no name, and
    /// Enum.IsDefined returns false for it.
    /// </summary>
    InvalidCommand = 20,
    GroupedGCodeCommand = 21,
    UnsetFeedRate = 22,
    NonIntegerValue = 23,
    GroupedAxisWords = 24,
    RedundantCommand = 25,
    NoAxisWords = 26,
    InvalidLineNumber = 27,
    NoValueWord = 28,
    WcsNotSupported = 29,
    OnlyValidWithG0AndG1 = 30,
    UnneededAxisWords = 31,
    CannotBeUsedInOnePlaneAxis = 32,
    MotionTargetInvalid = 33,
    ArcRadiusInvalid = 34,
    CannotBeUsedInOnePlaneOffset = 35,
    UnusedValueWords = 36,
    OffsetNotAssigned = 37,
    UnsupportedTool = 38
}
