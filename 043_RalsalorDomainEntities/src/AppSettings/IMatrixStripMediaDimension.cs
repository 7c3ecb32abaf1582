/*
 * Describes a matrix of rows and columns on a strip: the counts, sectors per row, the matrix's
 * margins and size, and decimal cell sizes and spacers.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMatrixStripMediaDimension : IMediaDimension
    {
        int Rows { get; set; }
        int Columns { get; set; }
        int RowSectorsCount { get; set; }
        int MatrixTopMargin { get; set; }
        int MatrixLeftMargin { get; set; }
        int MatrixWidth { get; set; }
        int MatrixHeight { get; set; }
        decimal ColumnWidth { get; set; }
        decimal RowHeight { get; set; }
        decimal ColumnsSpacer { get; set; }
        decimal RowsSpacer { get; set; }
    }
}
