/*
 * Shared helpers for drawing the text under a barcode. Every font is Arial with no adornments and
 * standard width at the given resolution. The text's vertical position is the scaled requested
 * height minus the text height. Measuring and drawing both switch to high resolution inside a
 * saved graphics state and pass the same Optimize and ForceTypographic flags, so a measured size
 * matches the drawn text.
 */
using Norbeza.Core.Components.Enums;
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Rendering
{
    public abstract class BarcodeTextRendererBase
    {
        protected const string FontFamily = "Arial";
        /// <summary>
        /// These flags are passed identically to MeasureString and DrawString.
        /// </summary>
        private const bool Optimize = false;
        private const bool ForceTypographic = true;
        private const bool UseBoundingBox = false;
        /// <summary>
        /// All three adornment flags are off.
        /// </summary>
        protected readonly FontAdorner Adorner = new FontAdorner(false, false, false);

        protected virtual IFontStyle CreateFontStyle(double fontSize, IResolution resolution)
        {
            return new FontStyle(
                FontFamily,
                fontSize,
                Adorner,
                FontWidth.Standard,
                resolution);
        }

        /// <summary>
        /// Puts the text band at the bottom of the scaled barcode, e.g. RequestedHeight 100 at
        /// scale 1.5 gives 150, and a TextHeight of 18 puts the text at 132.
        /// </summary>
        protected virtual double CalculatePositionY(BarcodeInfoSet barcodeInfoSet, double scale)
        {
            var requestedHeight = barcodeInfoSet.RequestedHeight*scale;

            return requestedHeight - barcodeInfoSet.TextHeight;
        }

        protected virtual IGraphicsRect MeasureString(IGraphicsWrapper graphics, ITextPart text, IFontStyle fontStyle)
        {
            var state = graphics.Save();
            // The finally block restores the state even if measuring throws, so high resolution
            // never leaks to the caller.
            try
            {
                graphics.SetHighResolution();
                return graphics.MeasureString(text, fontStyle, Optimize, ForceTypographic);
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        protected virtual void DrawString(IGraphicsWrapper graphics, ITextPart text, IFontStyle fontStyle, IGraphicsRect fontArea)
        {
            var state = graphics.Save();
            try
            {
                graphics.SetHighResolution();
                // The text's reserved size is the same area it is drawn into, and no bounding box
                // is supplied.
                var textInformation = new TextInformation
                {
                    Text = text.Text,
                    Type = TextTypes.Normal,
                    FontStyle = fontStyle,
                    ReservedSize = fontArea,
                    BoundingBox = GraphicsRect.Empty
                };
                graphics.DrawString(textInformation, fontArea, Optimize, ForceTypographic);
            }
            finally
            {
                graphics.Restore(state);
            }
        }
    }
}
