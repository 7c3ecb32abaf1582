/*
 * Frame choice with two values: None as 0 and All as 1.
 */
namespace Ralsalor.Core.MarkerComponents
{
    public enum Frame
    {
        None = 0,
        All = 1
    }
}
