/*
 * Read-only size and position of a cell: Width, Height, Top, Left.
 */
namespace Ralsalor.Core.MarkerComponents
{
    public interface ICellDimension
    {
        int Width { get; }
        int Height { get; }
        int Top { get; }
        int Left { get; }
    }
}
