/*
 * A numbered grid row with a settable height and percentage height, a read-only HeightMm value,
 * and activation and removal flags.
 */
namespace Ralsalor.Core.ViewModels
{
    public interface IDynamicGridRow
    {
        bool IsActivated { get; set; }

        int RowNumber { get; }

        int Height { get; set; }

        decimal HeightMm { get; }

        decimal PercentageHeight { get; set; }

        bool CanRemove { get; set; }
    }
}
