/*
 * Four frame sides, numbered zero to three from Left and going clockwise.
 */
namespace Ralsalor.Core.Enums
{
    public enum FrameSide
    {
        Left = 0,
        Top,
        Right,
        Bottom
    }
}
