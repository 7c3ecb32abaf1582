namespace Ralsalor.Printing.EpsonDevices.Models
{
    /// <summary>
    /// Sets whether markers fill a column or a row first.
    /// </summary>
    public enum MatrixLayouts
    {
        FillColumn = 0,

        FillRow = 1,

        // The names the print dialog settings set: a row across both columns is filled row by
        // row, a row of one column is filled column by column.
        RowOfTwoColumn = FillRow,

        RowOfOneColumn = FillColumn
    }
}
