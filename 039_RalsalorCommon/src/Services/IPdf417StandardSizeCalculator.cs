/*
 * Declares conversions between PDF417 column or row counts and integer sizes for a narrow element,
 * plus minimum height and width within maximum bounds for an error correction level.
 */
namespace Ralsalor.Common.Services
{
    public interface IPdf417StandardSizeCalculator
    {
        int CalculateWidthFor(int columns, int narrowElement);
        int CalculateHeightFor(int rows, int narrowElement);
        int CalculateColumnsCount(int width, int narrowElement);
        int CalculateRowsCount(int height, int narrowElement);
        int CalculateMinHeight(int narrowElement, int errorCorrection, int maxWidth, int maxHeight);
        int CalculateMinWidth(int narrowElement, int errorCorrection, int maxWidth, int maxHeight);
    }
}
