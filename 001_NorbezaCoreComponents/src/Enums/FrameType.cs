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
        RightArrow = 5
    }
}
