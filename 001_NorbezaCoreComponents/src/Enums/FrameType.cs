namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Outline shape of a frame.
    /// </summary>
    public enum FrameType
    {
        None = 0,
        Square = 1,
        Rounded = 2,
        DoubleArrow = 3,
        LeftArrow = 4,
        RightArrow = 5,
        // T-series (tube printer) names, used by Ralsalor.Printers.TSeries; the printer's frame
        // codes '0'..'5' follow the stored values above.
        Rectangle = Square,
        Donut = Rounded,
        DonutTwo = DoubleArrow,
        OvalTwo = LeftArrow,
        DonutTwoDoubled = RightArrow,
        // The names Ralsalor.Printing.TSeriesDevices draws, sizes, offers in its ribbon and
        // imports (Winsign frame codes '0'..'5') the same frames under.
        NoFrame = None,
        FrameAndBasement = Square,
        Flashing = Square,
        FrameOval = Square,
        UpperLeftRightSidesRound = Rounded,
        Anchored = Rounded,
        FrameReverseOval = Rounded,
        LeftRightLine = DoubleArrow,
        Centered = DoubleArrow,
        FrameAndSeparator = DoubleArrow,
        UpperLine = LeftArrow,
        BaseUnderlined = LeftArrow,
        BevelCut = LeftArrow,
        FrameAndLine = LeftArrow,
        LeftRight = RightArrow,
        FrameUnderlined = RightArrow,
        Continous = RightArrow,
        FrameCircle = RightArrow
    }
}
