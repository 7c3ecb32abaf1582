/*
 * Media dimension laid out as a matrix of rows and columns, with the matrix margins and size, the
 * width and height of each cell, and the spacers between columns and between rows.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MatrixStripMediaDimension : MediaDimension, IMatrixStripMediaDimension
    {
        public int Rows { get; set; }

        public int Columns { get; set; }

        /// <summary>
        ///     Sectors separated with separating line
        /// </summary>
        public int RowSectorsCount { get; set; }

        /// <summary>
        /// Margins and matrix size are whole numbers, while cell sizes and spacers are decimals.
        /// </summary>
        public int MatrixTopMargin { get; set; }

        public int MatrixLeftMargin { get; set; }

        public int MatrixWidth { get; set; }

        public int MatrixHeight { get; set; }

        public decimal ColumnWidth { get; set; }

        public decimal RowHeight { get; set; }

        public decimal ColumnsSpacer { get; set; }

        public decimal RowsSpacer { get; set; }
    }
}
