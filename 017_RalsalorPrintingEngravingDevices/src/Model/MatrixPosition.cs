/*
 * Immutable column and row pair behind IMatrixPosition; the constructor takes the column first,
 * then the row.
 */
using Ralsalor.Core.Models;

namespace Ralsalor.Printing.EngravingDevices.Model
{
    internal class MatrixPosition : IMatrixPosition
    {
        private readonly int m_Column;
        private readonly int m_Row;

        public MatrixPosition(int column, int row)
        {
            m_Column = column;
            m_Row = row;
        }

        public int Column { get { return m_Column;  }}

        public int Row { get { return m_Row; } }
    }
}
