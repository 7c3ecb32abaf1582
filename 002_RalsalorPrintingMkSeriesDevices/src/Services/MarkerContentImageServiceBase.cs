/*
 * Renders one area of a grid-based marker into a white 300-dpi, 24-bit bitmap. The bitmap's width
 * is the sum of the column widths and its height is the media height. CreateImageForArea filters
 * the component settings by area and draws images, barcodes, frame lines and text boxes in that
 * order, so later layers cover earlier ones. Each component is placed from its grid cell minus the
 * media margin. The Graphics transform is translated to a start corner and rotated by the
 * component's orientation, the content is drawn at the origin, and the transform is reset before
 * the next component. Concrete subclasses choose the media they support and assemble the final
 * images, using ScaleResult and DrawImage as helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Markers.Navigator;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public abstract class MarkerContentImageServiceBase : IMarkerContentImageService
    {
        private readonly IImageSizeCalculator _imageSizeCalculator;
        private readonly IImageGenerator _imageGenerator;
        private readonly IFontStyleFactory _fontStyleFactory;
        private readonly IFrameMatrixBuilder _frameMatrixBuilder;
        private readonly IImageConverter _imageConverter;
        /// <summary>
        /// Exactly one renderer must report support for each barcode's settings; RenderBarcodes
        /// picks it with Single, which throws when none or several match.
        /// </summary>
        private readonly IBarcodeRenderer[] _barcodeRenderers;

        /// <summary>
        /// Scale values are percentages. When scaleLength is exactly 100, the same bitmap instance
        /// is returned untouched. Otherwise both sides are scaled and rounded up, e.g. width 301 at
        /// 50 gives ceil(150.5) = 151, and the result is converted to 300 dpi and 24 bpp.
        /// </summary>
        protected internal Bitmap ScaleResult(Bitmap frontImage, decimal scaleLength, decimal scaleHeight)
        {
            if (scaleLength != 100)
            {
                return _imageConverter.ResizeAndStandarizeBitmapTo300Dpi24Bpp(frontImage,
                    (int)Math.Ceiling(frontImage.Width * scaleLength / 100m),
                    (int)Math.Ceiling(frontImage.Height * scaleHeight / 100m));
            }
            return frontImage;
        }

        /// <summary>
        /// With rotateBackSide, the transform is turned 180 degrees about the origin, so drawing at
        /// (-imageWidth, -height) lands the back image upside down over the area from (0,0) to
        /// (imageWidth, height). The rotation is left on the graphics object for the caller.
        /// </summary>
        protected internal static void DrawImage(int height, bool rotateBackSide, Graphics graphics, Bitmap backImage,
            int imageWidth)
        {
            if (rotateBackSide)
            {
                graphics.RotateTransform(180);
                graphics.DrawImage(backImage, new Point(-imageWidth, -height));
            }
            else
            {
                graphics.DrawImage(backImage, new Point(0, 0));
            }
        }

        /// <summary>
        /// Draws every component assigned to the given area and ignores components of other areas.
        /// Frame lines are drawn after images and barcodes so they stay on top of them, and text is
        /// drawn last. The Graphics is disposed here, but the returned bitmap belongs to the
        /// caller.
        /// </summary>
        protected internal Bitmap CreateImageForArea(int area, IMarkerGridDimension gridDimension,
            IList<IComponentSettings> componentSettings, IList<IMarkerData> markerData, MediaSettings mediaSettings,
            bool componentRotation)
        {
            var markerWidth = gridDimension.ColumnsDimension.Sum();

            var images = componentSettings.OfType<IImageSettings>().Where(x => x.Area == area).ToList();
            var barcodes = componentSettings.OfType<IBarcodeSettings>().Where(x => x.Area == area).ToList();
            var textBoxes = componentSettings.OfType<ITextBoxSettings>().Where(x => x.Area == area).ToList();

            var image = InitImage(mediaSettings.Height, markerWidth);
            using (var graphics = Graphics.FromImage(image))
            {
                // Single-bit text, nearest-neighbour sampling and half-pixel offset keep edges
                // hard black and white, without anti-aliased grey pixels.
                graphics.PageUnit = GraphicsUnit.Pixel;
                graphics.Clear(Color.White);
                graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = PixelOffsetMode.Half;
                RenderImages(mediaSettings.Margin, images, graphics, gridDimension, componentRotation);
                RenderBarcodes(mediaSettings.Margin, barcodes, markerData, graphics, gridDimension,
                    mediaSettings.IsNegative, componentRotation);

                RenderFrame(componentSettings, graphics, gridDimension, area);

                foreach (var textBox in textBoxes)
                {
                    // A component with zero row or column span occupies no cell and is skipped;
                    // images and barcodes follow the same rule.
                    if (textBox.ColSpan == 0 || textBox.RowSpan == 0)
                    {
                        continue;
                    }

                    var fontStyle = _fontStyleFactory.CreateFor(textBox);
                    // Text comes from the first marker data entry whose key matches the text box
                    // id; a missing entry yields an empty string, which is still rendered.
                    var id = GetText(markerData, textBox);
                    var fontArea = _imageSizeCalculator.CalculateSize(fontStyle, id);

                    var item = _imageGenerator.GenerateFor(fontStyle, id, fontArea.FontHeightPx,
                        fontArea.FontWidthPx, textBox.Alignment, textBox.VAlignment, textBox.Orientation);

                    // The 180-degree flip is applied to the generated bitmap itself, not to the
                    // transform, so the text is upside down but its placement is computed as
                    // usual.
                    if (componentRotation)
                    {
                        item.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    }

                    var cellDimension = GetCellDimension(gridDimension, textBox);

                    var position = _imageSizeCalculator.CalculateTextLocation(cellDimension, fontArea.FontHeightPx,
                        fontArea.FontWidthPx, textBox, textBox.Orientation);

                    // Horizontal squeeze factor for the font width; a FontWidth value missing from
                    // the dictionary throws KeyNotFoundException.
                    var fontScale = _scaleDictionary[textBox.FontWidth];
                    var cellOrientation = textBox.Orientation;

                    var initTop = position.ItemTopPx - mediaSettings.Margin.Top;
                    var initLeft = position.ItemLeftPx - mediaSettings.Margin.Left;
                    // Right-to-left text is rotated 180 degrees, so the origin moves to the
                    // opposite corner: down by the font height and right by the scaled width. For
                    // example, width 40 px with Narrow (0.75) adds 30 px.
                    if (cellOrientation == Orientation.RightToLeft)
                    {
                        initTop += fontArea.FontHeightPx;
                        initLeft += (int)(fontArea.FontWidthPx * fontScale);
                    }

                    // Order matters: translate, then rotate, then scale. This way the width factor
                    // applies along the text direction after rotation rather than along the page x
                    // axis.
                    MoveToStartPoint(initTop, graphics, initLeft);
                    var angle = CalculateAngle(cellOrientation);
                    graphics.RotateTransform(angle);
                    graphics.ScaleTransform(fontScale, 1);

                    // For Top (90 degrees) the image is drawn at y = -height, and for Bottom (270
                    // degrees) at x = -width, so the rotated text lands on the right side of the
                    // start point. Other orientations draw at the origin.
                    var y0 = CalculateY0(fontArea, cellOrientation);
                    var x0 = CalculateX0(fontArea, cellOrientation);
                    graphics.DrawImage(item, new Point(x0, y0));
                    // Resetting returns the transform to identity, so each text box starts from
                    // bitmap coordinates.
                    graphics.ResetTransform();
                }
                graphics.Flush();
                return image;
            }
        }

        /// <summary>
        /// Row indexes the outer list and Col the inner one; out-of-range values throw, so settings
        /// must fit the grid.
        /// </summary>
        protected internal static ICellDimension GetCellDimension(IMarkerGridDimension gridDimension,
            IGridComponentSettings cellSettings)
        {
            return gridDimension.CellsDimension[cellSettings.Row][cellSettings.Col];
        }

        private static string GetText(IEnumerable<IMarkerData> markerData,
            IGridComponentSettings gridComponentSettings)
        {
            return markerData.FirstOrDefault(x => x.Key == gridComponentSettings.Id)?.Value ?? string.Empty;
        }

        /// <summary>
        /// Normal keeps full width, Narrow draws at three quarters and Compressed at half.
        /// </summary>
        private readonly IDictionary<FontWidth, float> _scaleDictionary = new Dictionary<FontWidth, float>
        {
            {FontWidth.Normal, 1f},
            {FontWidth.Narrow, 0.75f},
            {FontWidth.Compressed, 0.5f}
        };

        private static void MoveToStartPoint(int initTop, Graphics graphics, int left)
        {
            var initTransformTop = initTop;
            graphics.TranslateTransform(left, initTransformTop);
        }

        /// <summary>
        /// Image data is turned into a black bitmap of the stored width and height. It is placed at
        /// its cell with the same translate-then-rotate scheme as barcodes and flipped in place
        /// when componentRotation is set.
        /// </summary>
        protected internal void RenderImages(Margin margin, IEnumerable<IImageSettings> documentImages,
            Graphics graphics, IMarkerGridDimension gridDimension, bool componentRotation)
        {
            foreach (var documentImage in documentImages)
            {
                if (documentImage.ColSpan == 0 || documentImage.RowSpan == 0)
                {
                    continue;
                }
                var cellDimension = GetCellDimension(gridDimension, documentImage);

                var position = _imageSizeCalculator.CalculateItemLocation(cellDimension, documentImage.ImageHeight,
                    documentImage.ImageWidth, documentImage, documentImage.Orientation);

                // Subtracting the margin shifts the calculated cell position into this bitmap's
                // coordinates.
                var pointOfGenerationTransform =
                    new Point(position.ItemLeftPx - margin.Left, position.ItemTopPx - margin.Top);
                TransformToStartPoint(pointOfGenerationTransform, documentImage.ImageHeight,
                    documentImage.ImageWidth, graphics, documentImage);

                var angle = CalculateAngle(documentImage.Orientation);
                graphics.RotateTransform(angle);
                var imageBitmap = _imageConverter.ColorsBitsToBitmap(documentImage.ImageData,
                    documentImage.ImageWidth, documentImage.ImageHeight, Color.Black);

                if (componentRotation)
                {
                    imageBitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
                }
                graphics.DrawImage(imageBitmap, new Point(0, 0));
                graphics.ResetTransform();
            }
        }

        /// <summary>
        /// Barcode text is looked up by id as for text boxes and is empty when absent. It is
        /// rendered by the single matching renderer, which also receives the media's negative flag.
        /// </summary>
        protected internal void RenderBarcodes(Margin margin, IEnumerable<IBarcodeSettings> documentBarcodes,
            IList<IMarkerData> markerData,
            Graphics graphics, IMarkerGridDimension gridDimension, bool isNegative, bool componentRotation)
        {
            foreach (var barcodeSettings in documentBarcodes)
            {
                if (barcodeSettings.ColSpan == 0 || barcodeSettings.RowSpan == 0)
                {
                    continue;
                }

                var cellDimension = GetCellDimension(gridDimension, barcodeSettings);

                var position = _imageSizeCalculator.CalculateItemLocation(cellDimension,
                    barcodeSettings.BarcodeHeight, barcodeSettings.BarcodeWidth, barcodeSettings,
                    barcodeSettings.Orientation);
                var pointOfGenerationTransform = new Point(position.ItemLeftPx - margin.Left,
                    position.ItemTopPx - margin.Top);

                TransformToStartPoint(pointOfGenerationTransform, barcodeSettings.BarcodeHeight,
                    barcodeSettings.BarcodeWidth, graphics, barcodeSettings);
                var angle = CalculateAngle(barcodeSettings.Orientation);
                graphics.RotateTransform(angle);

                var text = markerData.FirstOrDefault(x => x.Key == barcodeSettings.Id)?.Value ?? string.Empty;

                var barcode = _barcodeRenderers.Single(x => x.IsSupported(barcodeSettings))
                    .Render(barcodeSettings, text, isNegative);

                if (componentRotation)
                {
                    barcode.RotateFlip(RotateFlipType.Rotate180FlipNone);
                }
                graphics.DrawImage(barcode, new Point(0, 0));
                graphics.ResetTransform();
            }
        }

        /// <summary>
        /// Picks the corner from which rotated content can be drawn at the origin. GDI+ rotates
        /// clockwise in this y-down space, so at 180 degrees both sides shift. At 270 (Bottom) the
        /// width extends upward, so the top moves down by the width. At 90 (Top) the height extends
        /// left, so the left moves right by the height. For example, a 100x20 barcode with Top
        /// orientation at (10,5) starts at (30,5).
        /// </summary>
        private static void TransformToStartPoint(Point position, int contentHeight, int contentWidth,
            Graphics graphics, IGridComponentSettings cellSettings)
        {
            var initTop = position.Y;
            var initLeft = position.X;

            var orientation = cellSettings.Orientation;
            if (orientation == Orientation.RightToLeft)
            {
                initTop += contentHeight;
                initLeft += contentWidth;
            }

            if (orientation == Orientation.Bottom)
            {
                initTop += contentWidth;
            }

            if (orientation == Orientation.Top)
            {
                initLeft += contentHeight;
            }
            MoveToStartPoint(initTop, graphics, initLeft);
        }

        /// <summary>
        /// Builds on/off matrices for horizontal and vertical frame segments from this area's grid
        /// components, then draws both with no extra top offset.
        /// </summary>
        private void RenderFrame(IEnumerable<IComponentSettings> componentSettings, Graphics graphics,
            IMarkerGridDimension gridDimension, int area)
        {
            var gridComponentSettingsForArea =
                componentSettings.OfType<IGridComponentSettings>().Where(x => x.Area == area).ToList();

            var rowsCount = gridDimension.RowsDimension.Count;
            var columnsCount = gridDimension.ColumnsDimension.Count;
            var horizontalMatrix =
                _frameMatrixBuilder.CreateHorizontalLinesMatrix(gridComponentSettingsForArea, rowsCount,
                    columnsCount);
            var verticalMatrix =
                _frameMatrixBuilder.CreateVerticalLinesMatrix(gridComponentSettingsForArea, rowsCount, columnsCount);
            const int areaTopOffset = 0;
            RenderHorizontalLines(graphics, gridDimension.RowsDimension, horizontalMatrix, gridDimension.ColumnsDimension,
                areaTopOffset);
            RenderVerticalLines(graphics, gridDimension.ColumnsDimension, verticalMatrix, gridDimension.RowsDimension,
                areaTopOffset);
        }

        /// <summary>
        /// Each matrix row is one vertical line. The x position starts 2 px in, and the first
        /// column is shortened by 2 and the last by 1, pulling the outer lines inward: columns
        /// [100,100,100] give lines at x = 2, 100, 200, 299. The matrix may hold one more line than
        /// there are columns, so the bound check stops the offset from advancing past the last
        /// column.
        /// </summary>
        private static void RenderVerticalLines(Graphics graphics, IList<int> columnsDimension,
            FrameLine[][] verticalMatrix, IList<int> rowsSize, int areaTopOffset)
        {
            var dimension = columnsDimension.ToList();
            const int edge = 2;
            var leftOffset = edge;
            dimension[0] -= edge;
            dimension[dimension.Count - 1] -= (edge - 1);

            for (var i = 0; i < verticalMatrix.Length; i++)
            {
                CreateVerticalLine(verticalMatrix[i], rowsSize, leftOffset, graphics, areaTopOffset);
                if (i < dimension.Count)
                {
                    leftOffset += dimension[i];
                }
            }
        }

        /// <summary>
        /// Same scheme as the vertical lines, applied along the rows with the start shifted by
        /// areaTopOffset; rows [50,50] give lines at y = 2, 50, 99.
        /// </summary>
        private static void RenderHorizontalLines(Graphics graphics, IList<int> rowsDimension,
            FrameLine[][] horizontalMatrix, IList<int> columnsSize, int areaTopOffset)
        {
            var dimension = rowsDimension.ToList();
            const int edge = 2;
            var topOffset = edge + areaTopOffset;
            dimension[0] -= edge;
            dimension[dimension.Count - 1] -= (edge - 1);

            for (var i = 0; i < horizontalMatrix.Length; i++)
            {
                CreateHorizontalLine(horizontalMatrix[i], columnsSize, topOffset, graphics);
                if (i < dimension.Count)
                {
                    topOffset += dimension[i];
                }
            }
        }

        /// <summary>
        /// Walks down the rows, one segment per row height, drawing only segments marked On with a
        /// 3 px black pen. The start point advances even for Off segments, so later segments stay
        /// aligned. frameLines must not be longer than rowsSize.
        /// </summary>
        private static void CreateVerticalLine(FrameLine[] frameLines, IList<int> rowsSize, int leftOffset,
            Graphics graphics, int areaTopOffset)
        {
            var startPoint = new Point(leftOffset, areaTopOffset);
            var transformed = areaTopOffset;
            using (var pen = new Pen(Color.Black, 3))
            {
                for (var i = 0; i < frameLines.Length; i++)
                {
                    transformed += rowsSize[i];
                    bool lineNeeded = frameLines[i] == FrameLine.On;
                    var endPoint = new Point(leftOffset, transformed);
                    if (lineNeeded)
                    {
                        graphics.DrawLine(pen, startPoint, endPoint);
                    }
                    startPoint = endPoint;
                }
            }
        }

        /// <summary>
        /// Horizontal counterpart: segments follow the column widths starting from x = 0.
        /// </summary>
        private static void CreateHorizontalLine(FrameLine[] frameLines, IList<int> columnsSize, int topOffset,
            Graphics graphics)
        {
            var startPoint = new Point(0, topOffset);
            var transformed = 0;
            using (var pen = new Pen(Color.Black, 3))
            {
                for (var i = 0; i < frameLines.Length; i++)
                {
                    transformed += columnsSize[i];
                    bool lineNeeded = frameLines[i] == FrameLine.On;
                    var endPoint = new Point(transformed, topOffset);
                    if (lineNeeded)
                    {
                        graphics.DrawLine(pen, startPoint, endPoint);
                    }
                    startPoint = endPoint;
                }
            }
        }

        private static int CalculateX0(FontArea area, Orientation orientation)
        {
            return orientation == Orientation.Bottom ? -area.FontWidthPx : 0;
        }

        private static int CalculateY0(FontArea area, Orientation orientation)
        {
            return orientation == Orientation.Top ? -area.FontHeightPx : 0;
        }

        /// <summary>
        /// Maps orientation to clockwise degrees for RotateTransform; any other value draws
        /// unrotated.
        /// </summary>
        private static int CalculateAngle(Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Bottom:
                    return 270;
                case Orientation.RightToLeft:
                    return 180;
                case Orientation.Top:
                    return 90;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Bitmap takes width first, so the parameters are swapped into place here. The 300 dpi
        /// resolution matches what ScaleResult produces.
        /// </summary>
        public static Bitmap InitImage(int height, int width)
        {
            var image = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            image.SetResolution(300, 300);
            return image;
        }

        protected MarkerContentImageServiceBase(IImageSizeCalculator imageSizeCalculator,
            IImageGenerator imageGenerator, IFontStyleFactory fontStyleFactory,
            IFrameMatrixBuilder frameMatrixBuilder, IImageConverter imageConverter, IBarcodeRenderer[] barcodeRenderers)
        {
            _imageSizeCalculator = imageSizeCalculator;
            _imageGenerator = imageGenerator;
            _fontStyleFactory = fontStyleFactory;
            _frameMatrixBuilder = frameMatrixBuilder;
            _imageConverter = imageConverter;
            _barcodeRenderers = barcodeRenderers;
        }

        /// <summary>
        /// Lets a caller pick the implementation that handles a given media dimension.
        /// </summary>
        public abstract bool IsSupported(IMediaDimension mediaDimension);

        /// <summary>
        /// Produces the content images for the markers; how many images there are and which areas
        /// they cover is up to the subclass.
        /// </summary>
        public abstract Bitmap[] GenerateContentImages(IList<IMarkerData> markerData,
            IList<IComponentSettings> componentSettings, MediaSettings mediaSettings,
            IMarkerGridDimension gridDimension);
    }
}
