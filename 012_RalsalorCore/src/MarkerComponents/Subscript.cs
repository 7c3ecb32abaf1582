/*
 * Subscript flag, with Off as 0 and On as 1.
 */
namespace Ralsalor.Core.MarkerComponents
{
    public enum Subscript
    {
        Off = 0,
        On = 1
    }
}
