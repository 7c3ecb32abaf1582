/*
 * A numbered grid column with a settable width and percentage width, a read-only WidthMm value,
 * and activation and removal flags.
 */
namespace Ralsalor.Core.ViewModels
{
    public interface IDynamicGridColumn
    {
        bool IsActivated { get; set; }

        int ColumnNumber { get; }

        int Width { get; set; }

        decimal WidthMm { get; }

        decimal PercentageWidth { get; set; }

        bool CanRemove { get; set; }
    }
}
