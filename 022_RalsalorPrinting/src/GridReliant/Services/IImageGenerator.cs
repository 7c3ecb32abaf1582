/*
 * Renders text in a FontStyle into a Bitmap of given height and width, aligned and oriented.
 */
using System.Drawing;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface IImageGenerator
    {
        Bitmap GenerateFor(FontStyle fontStyle, string text, int height, int width, Alignment alignment, VAlignment vAlignment, Orientation orientation);
    }
}
