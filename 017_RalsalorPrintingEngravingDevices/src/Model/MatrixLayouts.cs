/*
 * Two ways to fill a matrix: column by column or row by row.
 */
namespace Ralsalor.Printing.EngravingDevices.Model
{
    public enum MatrixLayouts
    {
        FillColumn,
        FillRow
    }
}
