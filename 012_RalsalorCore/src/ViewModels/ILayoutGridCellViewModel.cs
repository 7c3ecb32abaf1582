/*
 * Places a layout cell in the grid by row and column and their spans.
 */
namespace Ralsalor.Core.ViewModels
{
    public interface ILayoutGridCellViewModel
    {
        int Row { get; set; }

        int RowSpan { get; set; }

        int Column { get; set; }

        int ColumnSpan { get; set; }
    }
}
