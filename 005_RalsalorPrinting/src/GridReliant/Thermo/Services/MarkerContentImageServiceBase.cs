/*
 * Base for services that render marker content into bitmaps for a media dimension and printer;
 * subclasses decide support and produce the images using the helpers here. CreateImageForArea
 * draws one grid area onto a canvas sized from the grid plus outer-frame margins, DrawImage places
 * a back image, turning it 180 degrees on request, ScaleResult resizes by percentages, and
 * InitImage makes an empty 32-bit ARGB bitmap.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Rendering;
using Ralsalor.Common.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Services;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Math = System.Math;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public abstract class MarkerContentImageServiceBase : IMarkerContentImageService
    {
        private readonly IImageConverter _imageConverter;
        private readonly IFrameComponentRenderer _frameComponentRenderer;
        /// <summary>
        /// Searched in array order, so the first renderer that supports a setting draws it;
        /// settings that no renderer supports are skipped without error.
        /// </summary>
        private readonly IGridComponentRenderer[] _gridComponentRenderers;
        private readonly IGraphicsFactory<Bitmap> _graphicsFactory;
        private readonly IOuterFrameOffsetCalculator _outerFrameOffsetCalculator;

        public abstract bool IsSupported(IMediaDimension mediaDimension, int printerId);

        public abstract Bitmap[] GenerateContentImages(IList<IMarkerData> markerData,
            IList<IComponentSettings> componentSettings, IPrintMediaSettings settings,
            IMarkerGridDimension gridDimension);

        protected MarkerContentImageServiceBase(IImageConverter imageConverter, IFrameComponentRenderer frameComponentRenderer, IGridComponentRenderer[] gridComponentRenderers, IGraphicsFactory<Bitmap> graphicsFactory, IOuterFrameOffsetCalculator outerFrameOffsetCalculator)
        {
            _imageConverter = imageConverter;
            _frameComponentRenderer = frameComponentRenderer;
            _gridComponentRenderers = gridComponentRenderers;
            _graphicsFactory = graphicsFactory;
            _outerFrameOffsetCalculator = outerFrameOffsetCalculator;
        }

        /// <summary>
        /// Scales are percentages. When scaleLength is exactly 100 the same Bitmap instance is
        /// returned; otherwise each side is scaled and rounded up, so a width of 301 at 50 gives
        /// 150.5, hence 151, and the converter returns a new bitmap at the given resolution.
        /// </summary>
        protected internal Bitmap ScaleResult(Bitmap frontImage, decimal scaleLength, decimal scaleHeight, IResolution resolution)
        {
            if (scaleLength == 100m)
            {
                return frontImage;
            }

            var length = (int)Math.Ceiling(((decimal)frontImage.Width * scaleLength) / 100);
            var height = (int)Math.Ceiling(((decimal)frontImage.Height * scaleHeight) / 100);
            return _imageConverter.ResizeAndStandardizeBitmapToRequestedDpi32Bpp(frontImage, length, height, resolution);
        }

        /// <summary>
        /// A 180-degree rotation about the origin maps the point (-imageWidth, -height) to
        /// (imageWidth, height), so the image still covers the canvas from (0, 0), upside down. The
        /// rotation stays on the Graphics after return.
        /// </summary>
        protected internal static void DrawImage(int height, bool rotateBackSide, Graphics graphics, Bitmap backImage, int imageWidth)
        {
            if (rotateBackSide)
            {
                graphics.RotateTransform(180);
                graphics.DrawImage(backImage, new System.Drawing.Point(-imageWidth, -height));
            }
            else
            {
                graphics.DrawImage(backImage, new System.Drawing.Point(0, 0));
            }
        }

        protected internal Bitmap CreateImageForArea(int area, IMarkerGridDimension gridDimension, IList<IComponentSettings> componentSettings, IList<IMarkerData> markerData, IPrintMediaSettings printMediaSettings, bool componentRotation)
        {
            var printerResolution = printMediaSettings.PrinterSettings.Resolution;
            var componentSettingsForArea = componentSettings.OfType<IGridComponentSettings>()
                .Where(x => x.Area == area).ToList();
            // The offsets are the margins the outer frame needs around the grid. Each pair's sum
            // is cast to int, so left 2.5 and right 2.5 with columns of 100 and 100 give a canvas
            // width of 205.
            var offset = _outerFrameOffsetCalculator.CalculateFor(componentSettingsForArea, area, printerResolution);
            var width = gridDimension.ColumnsDimension.Sum() + (int)(offset.Left + offset.Right);
            var height = gridDimension.RowsDimension.Sum() + (int)(offset.Top + offset.Bottom);
            var image = _graphicsFactory.CreateCanvas(width, height, (float)printerResolution.DotsPerInch);
            using (var graphics = _graphicsFactory.CreateGraphics(image))
            {
                graphics.SetQuickRendering();
                // Moves the origin past the left and top margins so that renderers and the frame
                // draw in plain grid coordinates.
                graphics.TranslateTransform((double)offset.Left, (double)offset.Top);
                foreach (var componentSettingArea in componentSettingsForArea)
                {
                    // A setting spanning zero columns or rows has no cell to draw in, so it is
                    // skipped.
                    if (componentSettingArea.ColSpan == 0 || componentSettingArea.RowSpan == 0)
                    {
                        continue;
                    }

                    var renderer = _gridComponentRenderers.FirstOrDefault(x => x.IsSupported(componentSettingArea));
                    renderer?.Render(graphics, componentSettingArea, componentSettingsForArea, gridDimension, markerData, printMediaSettings, componentRotation);
                }

                // The frame is drawn after the components, so its lines sit on top of their
                // content.
                _frameComponentRenderer.Render(graphics, componentSettingsForArea, gridDimension, area, printerResolution);
                graphics.Flush();
            }

            return image;
        }

        /// <summary>
        /// Takes height before width, the reverse of the Bitmap constructor it calls; the same DPI
        /// is set on both axes.
        /// </summary>
        public static Bitmap InitImage(int height, int width, IResolution resolution)
        {
            var image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            image.SetResolution((float)resolution.DotsPerInch, (float)resolution.DotsPerInch);
            return image;
        }
    }
}
