/*
 * Measures the area text needs in a FontStyle and derives an orientation from a source orientation
 * and a rotate flag. It also places text, or other grid components, within a cell's dimensions.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface IImageSizeCalculator
    {
        FontArea CalculateSize(FontStyle fontStyle, string text);
        Orientation CalculateOrientation(Orientation sourceOrientation, bool rotate);
        ItemLocation CalculateTextLocation(ICellDimension cellDimension, int height, int width, ITextBoxSettings textBoxSettings, Orientation orientation);
        ItemLocation CalculateItemLocation(ICellDimension cellDimension, int height, int width, IGridComponentSettings gridComponentSettings, Orientation orientation);
    }
}
