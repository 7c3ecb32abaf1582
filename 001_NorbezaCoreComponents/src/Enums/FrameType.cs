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
        // T-series (tube printer) values, used by Ralsalor.Printers.TSeries.
        Rectangle = 6,
        Donut = 7,
        DonutTwo = 8,
        OvalTwo = 9,
        DonutTwoDoubled = 10
    }
}
