/*
 * Renders text in a given font style into a bitmap; note that height comes before width.
 */
using System.Drawing;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IImageGenerator
    {
        Bitmap GenerateFor(FontStyle fontStyle, string text, int height, int width);
    }
}
