namespace Ralsalor.Printers.TSeries.Enums
{
    /// <summary>
    /// Values are the raw error byte from the printer. ValidateErrorCode rejects any byte not
    /// defined here, so every code the printer can report needs a member.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Zero means no error. None and NoError both name it and compare equal.
        /// </summary>
        None                           = 0,
        NoError                        = None,

        /// <summary>
        /// Head Elevation Sensor Error
        /// </summary>
        HeadHomeSensorError            = 0x0A,
        /// <summary>
        /// In rare case. Paper cannot be printed.
        /// </summary>
        HeadMovementError              = 0x0B,
        /// <summary>
        /// Cutter can not move.
        /// </summary>
        CutterMovementErrors           = 0x0C,
        /// <summary>
        /// Media can not be detected.
        /// </summary>
        PrintingMediaNotSet            = 0x14,
        /// <summary>
        /// Media roll is empty.
        /// </summary>
        PrintingMediaEnd               = 0x15,
        /// <summary>
        /// Media tip cannot be detected.
        /// </summary>
        CanNotDetectTheTip             = 0x16,
        /// <summary>
        /// The ribbon is not installed.
        /// </summary>
        RibbonNotSet                   = 0x1E,
        /// <summary>
        /// The ribbon is empty.
        /// </summary>
        RibbonEnd                      = 0x1F,
        /// <summary>
        /// The media jammed
        /// </summary>
        MediaJammed                    = 0x20,
        /// <summary>
        /// Alias of MediaJammed. Both names hold 0x20, so either can be used in comparisons.
        /// </summary>
        MediaJum                       = MediaJammed,
        /// <summary>
        /// The cover is open.
        /// </summary>
        CoverOpen                      = 0x21,
        /// <summary>
        /// The ribbon is empty.
        /// </summary>
        RibbonEndSecond                = 0x28,
        /// <summary>
        /// Media picking up error
        /// </summary>
        FeederError                    = 0x32,
        /// <summary>
        /// Battery level error
        /// </summary>
        BatteryLevelError              = 0x3C,
        /// <summary>
        /// These two codes have no summary; they are separate members with adjacent values.
        /// </summary>
        WarmerTemperatureRiseError     = 0x41,
        WarmerAbnormalTemperatureError = 0x42,
        /// <summary>
        /// Inspection of the size switching lever.
        /// </summary>
        InspectionOfSizeSwitchingLever = 0x46
    }
}
