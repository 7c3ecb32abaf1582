/*
 * Declares PDF417 size calculations: minimum width and height from narrow-element size,
 * error-correction level and maximum area, plus row and column counts.
 */
namespace Ralsalor.Printing.GridReliant.Services
{
    public interface IPdf417SizeCalculator
    {
        int CalculatePdf417MinWidth(int narrowElement, int errorCorrection, int maxWidth, int maxHeight);

        int CalculatePdf417MinHeight(int narrowElement, int errorCorrection, int maxWidth, int maxHeight);

        int CalculatePdf417Rows(int narrowElement, int height);

        int CalculatePdf417Columns(int narrowElement, int width);
    }
}
