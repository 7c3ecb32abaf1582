/*
 * Span of items to print, given as a start index and a length.
 */
namespace Ralsalor.Core.Printing
{
    public interface IPrintRange
    {
        int StartIndex { get; }
        int Length { get; }
    }
}
