/*
 * Creates PdfSharpCore pages and graphics wrappers that share one text wrapper and one resolution.
 */
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Rendering.PdfSharpCore.Abstract;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class XGraphicsFactory : IGraphicsFactory<PdfPage>
    {
        private readonly ITextGraphicsWrapper _textGraphicsWrapper;
        private readonly IResolution _resolution;

        public XGraphicsFactory(ITextGraphicsWrapper textGraphicsWrapper, IResolution resolution)
        {
            _textGraphicsWrapper = textGraphicsWrapper;
            _resolution = resolution;
        }

        /// <summary>
        /// Each call creates a new empty PdfDocument for the measurement wrapper.
        /// </summary>
        public IGraphicsWrapper CreateGraphicsForMeasurement(float dpi)
        {
            var pdfDocument = new PdfDocument();
            
            return new XGraphicsWrapper(_textGraphicsWrapper, _resolution, pdfDocument);
        }

        public PdfPage CreateCanvas(float width, float height, float dpi)
        {
            // Page size is the millimetre size converted to points and divided by dots per
            // millimetre; 100 mm is about 283.46 points, which gives 28.35 at 10 dots per mm.
            return new PdfPage
            {
                Width = new XUnit(width, XGraphicsUnit.Millimeter).Point / (double)_resolution.DotsPerMillimeter,
                Height = new XUnit(height, XGraphicsUnit.Millimeter).Point / (double)_resolution.DotsPerMillimeter
            };
        }

        /// <summary>
        /// Wraps an existing page for drawing.
        /// </summary>
        public IGraphicsWrapper CreateGraphics(PdfPage source)
        {
            return new XGraphicsWrapper(source, _textGraphicsWrapper, _resolution);
        }
    }
}
