namespace Ralsalor.Printing.MkSeriesDevices.Responses
{
    /// <summary>
    /// Numeric values are the codes the device reports, so they must not be renumbered. Members are
    /// not in numeric order.
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// Zero is the enum default and differs from NoError, which is a code the device actually
        /// reports.
        /// </summary>
        None = 0,
        NoError = 45, // 0x0000002D
        ApplicatorDidNotReachTheUpperPosition = 97, // 0x00000061
        ApplicatorDidNotReachTheLowerPosition = 98, // 0x00000062
        VacuumPlateIsEmpty = 99, // 0x00000063
        LabelNotDeposit = 100, // 0x00000064
        HostStopError = 101, // 0x00000065
        ReflectiveSensorBlocked = 102, // 0x00000066
        TampPad90Error = 103, // 0x00000067
        TampPad0Error = 104, // 0x00000068
        TableNotInFrontPosition = 105, // 0x00000069
        TableNotInRearPosition = 106, // 0x0000006A
        HeadLiftet = 107, // 0x0000006B
        HeadDown = 108, // 0x0000006C
        ScanresultNegative = 109, // 0x0000006D
        GlobalNetworkError = 110, // 0x0000006E
        CompressedAirError = 111, // 0x0000006F
        RfidError = 114, // 0x00000072
        SystemFault = 115, // 0x00000073
        UsbError = 117, // 0x00000075
        StackerFull = 120, // 0x00000078
        ApplicatorError = 65, // 0x00000041
        ProtocolErrorInvalidBarcodeData = 66, // 0x00000042
        MemoryCardError = 67, // 0x00000043
        PrintheadOpen = 68, // 0x00000044
        SynchronizationError = 69, // 0x00000045
        OutOfRibbon = 70, // 0x00000046
        PppReloadRequired = 71, // 0x00000047
        HeatingVoltageProblem = 72, // 0x00000048
        CutterJammed = 77, // 0x0000004D
        LabelMaterialTooThick = 78, // 0x0000004E
        OutOfMemory = 79, // 0x0000004F
        OutOfPaper = 80, // 0x00000050
        RibbonDectectedInThermalDirectMode = 82, // 0x00000052
        RibonsaverMalfunction = 83, // 0x00000053
        InputBufferOverflow = 86, // 0x00000056
        PrintHeadOverheated = 87, // 0x00000057
        ExternalInputOutputError = 88, // 0x00000058
        PrintHeadError = 89, // 0x00000059
        PrintheadDamaged = 90, // 0x0000005A
        /// <summary>
        /// These names carry no meaning beyond the code itself, but the codes must still map to a
        /// member instead of falling through.
        /// </summary>
        UnknownError1 = 46, // 0x0000002E
        UnknownError2 = 112, // 0x00000070
        UnknownError3 = 32 // 0x00000020
    }
}
