/*
 * Holds a column, row and sector triple for IMatrixPosition, set only through the constructor.
 */
namespace Ralsalor.Printing.EpsonDevices.Models
{
    internal class MatrixPosition : IMatrixPosition
    {
        /// <summary>
        /// No range checks are made, so negative or zero values are stored as given.
        /// </summary>
        public MatrixPosition(int column, int row, int sector)
        {
            Column = column;
            Row = row;
            Sector = sector;
        }

        public int Column { get; }

        public int Row { get; }

        public int Sector { get; }
    }
}
