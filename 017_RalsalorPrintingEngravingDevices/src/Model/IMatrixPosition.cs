/*
 * Read-only column and row of a position in a matrix.
 */
namespace Ralsalor.Printing.EngravingDevices.Model;
public interface IMatrixPosition
{
    int Column { get; }
    int Row { get; }
}
