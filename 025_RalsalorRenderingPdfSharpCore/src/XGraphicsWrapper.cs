using System;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using Ralsalor.Rendering.PdfSharpCore.Extensions;
using Ralsalor.Rendering.PdfSharpCore.Abstract;

namespace Ralsalor.Rendering.PdfSharpCore
{
    /// <summary>
    /// Adapts a PdfSharpCore XGraphics to the shared drawing interface; caller coordinates are
    /// scaled by _factor when drawn, so positions, lengths and translations given in dots land in
    /// millimetres on the page.
    /// </summary>
    public class XGraphicsWrapper : IGraphicsWrapper
    {
        private readonly XGraphics _graphics;
        /// <summary>
        /// Millimetres per dot, or 1.0 when no scaling applies; for example 12 dots per millimetre
        /// gives a factor of 1/12, about 0.0833.
        /// </summary>
        private readonly double _factor;
        private readonly PdfPage _page;
        private XPen _pen;
        private XSolidBrush _brush;
        /// <summary>
        /// Set only by the internal constructor; this wrapper then disposes the document as well.
        /// </summary>
        private readonly PdfDocument _ownedDocument;
        private readonly ITextGraphicsWrapper _textGraphicsWrapper;
        private bool _disposed;


        /// <summary>
        /// Initializes the graphics wrapper. The _factor parameter handle the unit of the XGraphic.
        /// </summary>
        /// <param name="textGraphicsWrapper">Use to draw the text bloc on the pdf graphic document.</param>
        /// <param name="factor">Use to scale the drawn objects to the unit of the graphics. 1.0 means no scaling.</param>
        private XGraphicsWrapper(ITextGraphicsWrapper textGraphicsWrapper, double factor)
        {
            _textGraphicsWrapper = textGraphicsWrapper;
            _factor = factor;
            // Starts with a zero-width transparent pen so that shapes are only filled until SetPen
            // is called.
            _pen = new XPen(XColors.Transparent, 0);
            _brush = XBrushes.Black;
        }

        /// <summary>
        /// Initializes the graphics wrapper for a newly created owned document.
        /// </summary>
        /// <param name="textGraphicsWrapper">Use to draw the text bloc on the pdf graphic document.</param>
        /// <param name="resolution">The dpi resolution of the pdf.</param>
        /// <param name="ownedDocument">The pdf document to dispose when we finish using this temporary wrapper.</param>
        internal XGraphicsWrapper(
            ITextGraphicsWrapper textGraphicsWrapper,
            IResolution resolution,
            PdfDocument ownedDocument)
            : this(textGraphicsWrapper, 1.0 / (double)resolution.DotsPerMillimeter)
        {
            _ownedDocument = ownedDocument;
            // The page is created on the owned document, so drawing goes to a new page rather than
            // a caller's page.
            _page = _ownedDocument.AddPage();
            _graphics = XGraphics.FromPdfPage(_page, XGraphicsUnit.Millimeter);
        }

        /// <summary>
        /// Initializes the graphics wrapper without modifying the page/viewport, use to draw a single image.
        /// </summary>
        /// <param name="pdfPage">PDF page.</param>
        /// <param name="textGraphicsWrapper">Use to draw the text bloc on the pdf graphic document.</param>
        public XGraphicsWrapper(PdfPage pdfPage, ITextGraphicsWrapper textGraphicsWrapper) : this(textGraphicsWrapper, 1.0)
        {
            _page = pdfPage;
            _graphics = XGraphics.FromPdfPage(pdfPage);
        }

        /// <summary>
        /// Initializes the graphics wrapper to draw a complete pdf.
        /// Unit = Millimiter.
        /// </summary>
        /// <param name="pdfPage">PDF page.</param>
        /// <param name="textGraphicsWrapper">Use to draw the text bloc on the pdf graphic document.</param>
        /// <param name="resolution">The dpi resolution of the pdf.</param>
        public XGraphicsWrapper(PdfPage pdfPage, ITextGraphicsWrapper textGraphicsWrapper, IResolution resolution)
            : this(textGraphicsWrapper, 1.0 / (double)resolution.DotsPerMillimeter)
        {
            _page = pdfPage;
            _graphics = XGraphics.FromPdfPage(pdfPage, XGraphicsUnit.Millimeter);
        }

        /// <summary>
        /// Initializes the graphics wrapper to draw a complete image document.
        /// Unit = Millimiter.
        /// </summary>
        /// <param name="image">Image to draw on.</param>
        /// <param name="textGraphicsWrapper">Use to draw the text bloc on the pdf graphic document.</param>
        /// <param name="resolution">The dpi resolution of the pdf.</param>
        public XGraphicsWrapper(XImage image, ITextGraphicsWrapper textGraphicsWrapper, IResolution resolution)
            : this(textGraphicsWrapper, 1.0 / (double)resolution.DotsPerMillimeter)
        {
            // No page is kept here, so Dispose skips content-stream compression for image targets.
            _graphics = XGraphics.FromImage(image, XGraphicsUnit.Millimeter);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing || _disposed)
            {
                return;
            }

            try
            {
                // The graphics are disposed before compression is flagged, so the page content is
                // complete when the flag is set.
                _graphics.Dispose();

                // Marks each content stream as compressed only when the owning document's options
                // ask for it.
                if (_page != null && _page.Owner.Options.CompressContentStreams)
                {
                    foreach (var content in _page.Contents)
                    {
                        content.Compressed = true;
                    }
                }
            }
            finally
            {
                // Set in the finally block so a failure in disposing the graphics still prevents a
                // second attempt and still releases the owned document.
                _disposed = true;
                _ownedDocument?.Dispose();
            }
        }

        public IGraphicsWrapperState Save()
        {
            // Captures the pen and brush with the graphics state, because XGraphicsState holds
            // neither.
            return new GraphicsState(_graphics.Save(), _pen, _brush);
        }

        public void Restore(IGraphicsWrapperState state)
        {
            // States of another type are ignored silently.
            if (state is not IGraphicsWrapperState<XGraphicsState> typedState)
            {
                return;
            }

            _graphics.Restore(typedState.GetState());

            // The pen and brush are restored only for states made by Save here; other typed states
            // restore just the graphics.
            if (state is GraphicsState wrapperState)
            {
                _pen = wrapperState.Pen;
                _brush = wrapperState.Brush;
            }
        }

        public void IntersectClip(IGraphicsPathWrapper path)
        {
            if (path is not IGraphicsPathWrapper<XGraphicsPath> typedPath)
            {
                return;
            }

            // If factor is 1.0 it mean that no modification must be made to the viewport
            if (_factor == 1.0)
            {
                _graphics.IntersectClip(typedPath.Build());
            }
            else
            {
                // Using a XGraphicsUnit.Millimeter mode it is possible that we will obtain double as a coordinate.
                // Length of the path must be modified to the right unity using the _factor
                _graphics.ScaleTransform(_factor, _factor);
                try
                {
                    _graphics.IntersectClip(typedPath.Build());
                }
                finally
                {
                    // Undoes the scale with the inverse factor, even if the clip throws, so later
                    // drawing is not scaled twice.
                    _graphics.ScaleTransform(1 / _factor, 1 / _factor);
                }
            }
        }

        public void MultiplyTransform(IGraphicsMatrix matrix)
        {
            var xMatrix = matrix.ToXMatrix();
            // Only the offsets are scaled, because the linear part of the matrix has no unit and
            // scaling it would also rescale everything drawn after it.
            xMatrix.OffsetX *= _factor;
            xMatrix.OffsetY *= _factor;
            _graphics.MultiplyTransform(xMatrix);
        }

        public void TranslateTransform(double dx, double dy)
        {
            _graphics.TranslateTransform(dx * _factor, dy * _factor);
        }

        public void RotateAtTransform(double angle, IGraphicsPoint point)
        {
            var typedPoint = new XPoint(point.X * _factor, point.Y * _factor);
            _graphics.RotateAtTransform(angle, typedPoint);
        }

        public void ScaleTransform(double scaleX, double scaleY)
        {
            // Scale factors have no unit, so _factor is not applied.
            _graphics.ScaleTransform(scaleX, scaleY);
        }

        public void DrawPath(IGraphicsPathWrapper path)
        {
            if (path is not IGraphicsPathWrapper<XGraphicsPath> typedPath)
            {
                return;
            }

            // Scaling goes through a state that restores itself, so the transform never outlives
            // this call.
            using (ScaleForDrawing())
            {
                // The fill is skipped for a fully transparent brush and the outline for a
                // transparent pen; filling first keeps the outline visible on top.
                if (_brush.Color.A > 0)
                {
                    _graphics.DrawPath(_brush, typedPath.Build());
                }

                if (_pen.Color.A > 0)
                {
                    // The path is built again for the outline instead of reusing the instance used
                    // for the fill.
                    _graphics.DrawPath(_pen, typedPath.Build());
                }
            }
        }

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            using (ScaleForDrawing())
            {
                _graphics.DrawLine(_pen, x1, y1, x2, y2);
            }
        }

        public void DrawLine(IGraphicsPoint point1, IGraphicsPoint point2)
        {
            using (ScaleForDrawing())
            {
                _graphics.DrawLine(_pen, point1.ToXPoint(), point2.ToXPoint());
            }
        }

        public void DrawRectangle(double x, double y, double width, double height)
        {
            using (ScaleForDrawing())
            {
                if (_brush.Color.A > 0)
                {
                    _graphics.DrawRectangle(_brush, x, y, width, height);
                }

                if (_pen.Color.A > 0)
                {
                    _graphics.DrawRectangle(_pen, x, y, width, height);
                }
            }
        }

        public void DrawEllipse(double x, double y, double width, double height)
        {
            using (ScaleForDrawing())
            {
                if (_brush.Color.A > 0)
                {
                    _graphics.DrawEllipse(_brush, x, y, width, height);
                }

                if (_pen.Color.A > 0)
                {
                    _graphics.DrawEllipse(_pen, x, y, width, height);
                }
            }
        }

        public void DrawImage(IGraphicsImage image, double x, double y)
        {
            if (image is not IGraphicsImage<XImage> typedImage)
            {
                return;
            }

            using (ScaleForDrawing())
            {
                // Uses the image's own Width and Height as the size, in the same scaled units as x
                // and y.
                _graphics.DrawImage(typedImage.GetImage(), x, y, image.Width, image.Height);
            }
        }

        public void DrawImage(IGraphicsImage image, double x, double y, double width, double height)
        {
            if (image is not IGraphicsImage<XImage> typedImage)
            {
                return;
            }

            using (ScaleForDrawing())
            {
                _graphics.DrawImage(typedImage.GetImage(), x, y, width, height);
            }
        }

        /// <summary>
        /// Measure the length of a text. Consider all the cells of the textPart as continuous.
        /// </summary>
        /// <param name="textPart">The textPart to calculate its length.</param>
        /// <param name="fontStyle">The global font style template, textPart has its own font style.</param>
        /// <param name="optimize">Hint to AttributedString to adjust the size of the font in a way that all the "Tspan" children fits the textPart.</param>
        /// <param name="forceTypographic">Apply the size entered by the user.</param>
        /// <returns>The rectangle corresponding to the length of the text.</returns>
        public IGraphicsRect MeasureString(ITextPart textPart, IFontStyle fontStyle, bool optimize, bool forceTypographic)
        {
            // Measurement is not wrapped in ScaleForDrawing, so the text wrapper receives the
            // graphics without the factor applied.
            return _textGraphicsWrapper.MeasureString(_graphics, _brush, textPart, fontStyle, optimize, forceTypographic);
        }

        /// <summary>
        /// Same as MeasureString but consider the length of each glyph including its the white space instead of the cell length.
        /// </summary>
        public IGraphicsRect MeasureStringBoundingBox(ITextPart textPart, IFontStyle fontStyle, bool optimize, bool forceTypographic)
        {
            return _textGraphicsWrapper.MeasureStringBoundingBox(_graphics, _brush, textPart, fontStyle, optimize, forceTypographic);
        }

        // The string overloads are obsolete on the interface and have no PDF implementation.
        IGraphicsRect IGraphicsWrapper.MeasureString(string content, IFontStyle fontStyle, bool isSymbol, bool optimize, bool forceTypographic, bool useBoundingBox)
        {
            throw new NotSupportedException("Use methods consuming ITextPart as argument instead");
        }

        void IGraphicsWrapper.DrawString(string content, IFontStyle fontStyle, IGraphicsRect position, bool isSymbol, bool optimize, bool forceTypographic, bool useBoundingBox)
        {
            throw new NotSupportedException("Use methods consuming ITextInformation as argument instead");
        }

        public void DrawString(ITextInformation textInformation, IGraphicsRect position, bool optimize, bool forceTypographic)
        {
            // Any transform the text drawing applies is undone when this block ends.
            using (var _ = new XGraphicsStateSelfRestoreWrapper(_graphics))
            {
                _textGraphicsWrapper.DrawString(_graphics, _brush, textInformation, position, optimize, forceTypographic);
            }
        }

        public void DrawStringPath(ITextInformation textInformation, IGraphicsRect position, bool optimize, bool forceTypographic)
        {
            using (var _ = new XGraphicsStateSelfRestoreWrapper(_graphics))
            {
                _textGraphicsWrapper.DrawStringPath(_graphics, _brush, textInformation, position, optimize, forceTypographic);
            }
        }

        public void SetHighResolution()
        {
            // Dont need to change any render mode in Pdf
        }

        public void SetQuickRendering()
        {
            // Dont need to change any render mode in Pdf
        }

        public void SetAntiAliasRendering()
        {
            // Dont need to change any render mode in Pdf
        }

        public void SetBrush(IGraphicsBrush graphicsBrush)
        {
            // The brush is replaced by value; a later change to graphicsBrush does not affect it.
            _brush = graphicsBrush.ToXSolidBrush();
        }

        public void SetPen(IGraphicsPen graphicsPen)
        {
            _pen = graphicsPen.ToXPen();
        }

        public void Flush()
        {
            // Dont need to synchronize render buffer in Pdf
        }

        public IGraphicsPathWrapper CreatePath()
        {
            return new XGraphicsPathWrapper();
        }

        /// <summary>
        /// Scales the drawing context, because all the produced objects have been
        /// expressed in mm.
        /// </summary>
        private IDisposable? ScaleForDrawing()
        {
            if (_factor == 1.0)
            {
                return null;
            }

            // The state is saved before scaling so that disposing the wrapper restores the
            // unscaled transform.
            var wrapper = new XGraphicsStateSelfRestoreWrapper(_graphics);
            _graphics.ScaleTransform(_factor, _factor);
            return wrapper;
        }

        // PDFSharp provide the way to restore the state of the graphic with a XGraphicsState,
        // but it provide no public constructor nor the way to manipulate the object created.
        // The added value of this class is supporting XPen and XBrush along with XGraphicsState.
        private sealed class GraphicsState : XGraphicsStateWrapper
        {
            public GraphicsState(XGraphicsState state, XPen pen, XSolidBrush brush)
                : base(state)
            {
                Pen = pen;
                Brush = brush;
            }

            public XPen Pen { get; }

            public XSolidBrush Brush { get; }
        }
    }
}
