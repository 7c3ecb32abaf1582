/*
 * Measures and draws text on a PdfSharpCore XGraphics with a brush, and every call carries the
 * same optimize and forceTypographic flags.
 */
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using PdfSharpCore.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore.Abstract
{
    public interface ITextGraphicsWrapper
    {
        IGraphicsRect MeasureString(XGraphics graphics, XBrush brush, ITextPart textPart, IFontStyle fontStyle, bool optimize, bool forceTypographic);

        IGraphicsRect MeasureStringBoundingBox(XGraphics graphics, XBrush brush, ITextPart textPart, IFontStyle fontStyle, bool optimize, bool forceTypographic);

        /// <summary>
        /// Drawing takes full text information and a target rectangle, whereas measuring takes a
        /// single text part and an explicit font style.
        /// </summary>
        void DrawString(XGraphics graphics, XBrush brush, ITextInformation textInformation, IGraphicsRect position, bool optimize, bool forceTypographic);

        void DrawStringPath(XGraphics graphics, XBrush brush, ITextInformation textInformation, IGraphicsRect position, bool optimize, bool forceTypographic);
    }
}
