/*
 * Template for drawing a barcode. A subclass gives the ZXing format, encoding options and info
 * set; the rectangle writer turns codeValue into rectangles, which are gathered into one path and
 * filled inside a saved graphics state. The subclass then draws textValue as the human-readable
 * line, given the drawn path's width. Keeping the encoded value and the shown text separate lets
 * them differ, for example by a checksum character.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using ZXing;
using ZXing.Common;

namespace Ralsalor.Common.Rendering
{
    public abstract class BarcodeRendererBase
    {
        private readonly IBarcodeRectangleWriter _barcodeRectangleWriter;
        protected abstract BarcodeFormat BarcodeFormat { get; }

        protected BarcodeRendererBase(IBarcodeRectangleWriter barcodeRectangleWriter)
        {
            _barcodeRectangleWriter = barcodeRectangleWriter;
        }

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string codeValue, string textValue)
        {
            var options = GetBarCodeEncodingOptions(settings);
            var barcodeInfo = GetBarCodeInfoSet(settings, codeValue);
            var rectangles = GetRectangles(BarcodeFormat, codeValue, options, barcodeInfo);

            var path = GetBarcodePath(graphics, rectangles);

            // With no path there is nothing to draw, and the human-readable text is skipped too.
            if (path == null)
            {
                return;
            }

            // Save and restore keep any state changed by DrawPath from reaching the text drawing
            // that follows.
            var savedState = graphics.Save();
            graphics.DrawPath(path);
            graphics.Restore(savedState);

            // The path width lets the text be laid out against the barcode that was actually
            // drawn.
            RenderHumanReadableInterpretation(graphics, rectangles, barcodeInfo, settings, textValue, path.Width);
        }

        protected abstract EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings);

        protected abstract BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings, string codeValue);

        public abstract void RenderHumanReadableInterpretation(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet,
            IBarcodeSettings settings, string text, double width);

        private IList<BarcodeRectangle> GetRectangles(BarcodeFormat barcodeFormat, string content, EncodingOptions options, BarcodeInfoSet barcodeInfoSet)
        {
            return _barcodeRectangleWriter.Write(barcodeFormat, content, options, barcodeInfoSet);
        }

        /// <summary>
        /// Each rectangle is added to the same path; an empty rectangle list yields an empty path.
        /// </summary>
        private static IGraphicsPathWrapper GetBarcodePath(IGraphicsWrapper graphics, IEnumerable<BarcodeRectangle> rectangles)
        {
            var path = graphics.CreatePath();

            foreach (var rectangle in rectangles)
            {
                path.AddRectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            }

            return path;
        }
    }
}
