/*
 * Describes laid-out text as glyph paths together with their position, size and bounding
 * container.
 */
using SixLabors.ImageSharp.Drawing;
using Ralsalor.Common.Models;

namespace Ralsalor.Rendering.PdfSharpCore.Abstract
{
    public interface ITextGlyphCollection
    {
        Container Bounds { get; }

        IPathCollection Glyphs { get; }

        double X { get; }
        double Y { get; }

        double Width { get; }
        double Height { get; }
    }
}
