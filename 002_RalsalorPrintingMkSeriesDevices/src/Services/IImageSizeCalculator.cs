/*
 * Computes layout inside grid cells: the font area a text needs, the orientation after an optional
 * rotation, and where text or other items sit within a cell.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IImageSizeCalculator
    {
        FontArea CalculateSize(FontStyle fontStyle, string text);
        Orientation CalculateOrientation(Orientation sourceOrientation, bool rotate);
        ItemLocation CalculateTextLocation(ICellDimension cellDimension, int height, int width, ITextBoxSettings textBoxSettings, Orientation orientation);
        ItemLocation CalculateItemLocation(ICellDimension cellDimension, int height, int width, IGridComponentSettings gridComponentSettings, Orientation orientation);
    }
}
