/*
 * Describes a read-only matrix position by its column, row and sector.
 */
namespace Ralsalor.Printing.EpsonDevices.Models
{
    public interface IMatrixPosition
    {
        int Column { get; }

        int Row { get; }

        int Sector { get; }
    }
}
