/*
 * Renders label content into 300-dpi, 24-bit bitmaps. CreateImageForArea draws one side (area)
 * onto a white canvas: image components, then barcodes, then frame lines, then text boxes. Each
 * item is placed in its grid cell through the size calculator and rotated with Graphics transforms
 * that are reset after each item. For a double-sided frame, or when the front is duplicated,
 * GenerateContentImage stacks the back side on top (optionally turned 180°) and the front below it
 * in one taller image. The result is finally rescaled by the media's percentage settings.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.MkSeriesDevices.Factories;
using Ralsalor.Printing.MkSeriesDevices.Helpers;
using Ralsalor.Printing.MkSeriesDevices.Navigator;
using Margin = Ralsalor.Printing.MkSeriesDevices.Helpers.Margin;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class TextBoxImageService : ITextBoxImageService
    {
        private readonly IImageSizeCalculator _imageSizeCalculator;
        private readonly IImageGenerator _imageGenerator;
        private readonly IFontStyleFactory _fontStyleFactory;
        private readonly IFrameMatrixBuilder _frameMatrixBuilder;
        private readonly IImageConverter _imageConverter;
        private readonly IBarcodeRenderer[] _barcodeRenderers;
        /// <summary>
        /// Horizontal scale applied to text bitmaps through ScaleTransform, keyed by the text box's
        /// FontWidth; a FontWidth not listed here makes the lookup in CreateImageForArea throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<FontWidth, float> _scaleDictionary = new Dictionary<FontWidth, float>
        {
            {FontWidth.Normal, 1},
            {FontWidth.Condensed, 0.75f},
            {FontWidth.Expanded, 0.5f}
        };

        public TextBoxImageService(IImageSizeCalculator imageSizeCalculator, IImageGenerator imageGenerator, IFontStyleFactory fontStyleFactory, IFrameMatrixBuilder frameMatrixBuilder, IImageConverter imageConverter, IBarcodeRenderer[] barcodeRenderers)
        {
            _imageSizeCalculator = imageSizeCalculator;
            _imageGenerator = imageGenerator;
            _fontStyleFactory = fontStyleFactory;
            _frameMatrixBuilder = frameMatrixBuilder;
            _imageConverter = imageConverter;
            _barcodeRenderers = barcodeRenderers;
        }

        public Bitmap GenerateContentImage(IList<IMarkerData> markerData, IList<IComponentSettings> componentSettings, MediaSettings mediaSettings, IMarkerGridDimension gridDimension)
        {
            // SingleOrDefault throws when more than one frame setting is present; with none, or
            // with a frame that is not double-sided, the label counts as single-sided.
            bool isDoubleSidePrinting = componentSettings.OfType<IFrameSettings>().SingleOrDefault() is IDoubleSideFrameSettings;
            // marginHeight is the step from the top of the back side to the top of the front side:
            // one media height plus the top margin above and below it. Example: Height 100 and
            // Margin.Top 10 give 120.
            int marginHeight = mediaSettings.Height + 2 * mediaSettings.Margin.Top;
            int imageWidth = gridDimension.ColumnsDimension.Sum();

            // Two sides are stacked: with the numbers above the image is 100 + 120 = 220 pixels
            // tall, and FrontSideVerticalOffset is added below.
            int imageHeight = (isDoubleSidePrinting || mediaSettings.DuplicateFrontOnBackSide) ?
                mediaSettings.Height + marginHeight :
                mediaSettings.Height;

            var frontImage = CreateImageForArea(MarkerArea.Front, mediaSettings.Margin, mediaSettings.Height, gridDimension, componentSettings, markerData, mediaSettings.IsNegative);

            // For a single side the front bitmap itself is returned, possibly rescaled, so it is
            // not disposed on this path.
            if (!isDoubleSidePrinting && !mediaSettings.DuplicateFrontOnBackSide)
            {
                return ScaleResult(frontImage, mediaSettings.ScaleLength, mediaSettings.ScaleHeight);
            }

            imageHeight += mediaSettings.FrontSideVerticalOffset;
            Bitmap result = InitImage(imageHeight, imageWidth);

            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                graphics.Clear(Color.White);
                graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = PixelOffsetMode.Half;

                // The front goes in the lower part: with Height 100, Top 10 and offset 5 it is
                // drawn at y = 125 in a 225-pixel image, leaving rows 100 to 124 between the two
                // sides.
                graphics.DrawImage(frontImage, new Point(0, marginHeight + mediaSettings.FrontSideVerticalOffset));

                if (mediaSettings.DuplicateFrontOnBackSide)
                {
                    // DrawImage puts the back at the top of the canvas; this branch reuses the
                    // front bitmap as the back.
                    DrawImage(mediaSettings.Height, mediaSettings.RotateBackSide, graphics, frontImage, imageWidth);
                }
                else
                {
                    // This branch needs a double-sided grid dimension; with any other type the
                    // as-cast yields null and reading BackSide throws.
                    IMarkerGridDimension backSideMarkerGrid = (gridDimension as IDoubleSideMarkerGridDimension).BackSide;
                    // CreateImageForArea subtracts margin.Top from every calculated item top, so
                    // raising the back margin by marginHeight shifts back-side items up by that
                    // much more than front ones.
                    Margin marginBack = new Margin(mediaSettings.Margin.Top + marginHeight, mediaSettings.Margin.Left);
                    using (Bitmap imageBack = CreateImageForArea(MarkerArea.Back, marginBack, mediaSettings.Height,
                        backSideMarkerGrid, componentSettings, markerData, mediaSettings.IsNegative))
                    {
                        DrawImage(mediaSettings.Height, mediaSettings.RotateBackSide, graphics, imageBack, imageWidth);
                    }
                }

                graphics.Flush();
            }

            // The front has been copied onto result and can be released; the caller owns whatever
            // bitmap is returned.
            frontImage.Dispose();
            return ScaleResult(result, mediaSettings.ScaleLength, mediaSettings.ScaleHeight);
        }

        private Bitmap ScaleResult(Bitmap frontImage, decimal scaleLength, decimal scaleHeight)
        {
            // Scaling is triggered by ScaleLength alone; once it differs from 100, both
            // percentages are applied and rounded up. Example: a 333 by 225 bitmap at 50 % length
            // and 100 % height becomes 167 by 225.
            if (scaleLength != 100m)
            {
                Bitmap scaled = _imageConverter.ResizeAndStandarizeBitmapTo300Dpi24Bpp(
                    frontImage, 
                    (int)Math.Ceiling(frontImage.Width * scaleLength / 100),
                    (int)Math.Ceiling(frontImage.Height * scaleHeight / 100));
                // The converter may hand back its input; disposing it in that case would return a
                // disposed bitmap.
                if (!ReferenceEquals(scaled, frontImage))
                {
                    frontImage.Dispose();
                }
                return scaled;
            }

            return frontImage;
        }

        /// <summary>
        /// RotateTransform turns around the canvas origin, so after 180° the bitmap is drawn at
        /// (-imageWidth, -height) to land, upside down, in the rectangle from (0,0) to (imageWidth,
        /// height). The rotation is left on the Graphics because GenerateContentImage draws nothing
        /// afterwards.
        /// </summary>
        private static void DrawImage(int height, bool rotateBackSide, Graphics graphics, Bitmap backImage, int imageWidth)
        {
            if (rotateBackSide)
            {
                graphics.RotateTransform(180f);
                graphics.DrawImage(backImage, new Point(-imageWidth, -height));
                return;
            }

            graphics.DrawImage(backImage, new Point(0, 0));
        }

        /// <summary>
        /// area picks which components are drawn; the canvas is height pixels tall and as wide as
        /// the sum of the column widths.
        /// </summary>
        private Bitmap CreateImageForArea(int area, Margin margin, int height, IMarkerGridDimension gridDimension,
            IEnumerable<IComponentSettings> componentSettings, IList<IMarkerData> markerData, bool isNegative)
        {
            int width = gridDimension.ColumnsDimension.Sum();

            var images = componentSettings.OfType<IImageSettings>()
                .Where(x => x.Area == area)
                .ToList();
            var barcodes = componentSettings.OfType<IBarcodeSettings>()
                .Where(x => x.Area == area)
                .ToList();
            var texts = componentSettings.OfType<ITextBoxSettings>()
                .Where(x => x.Area == area)
                .ToList();

            var image = InitImage(height, width);

            using (Graphics graphics = Graphics.FromImage(image))
            {
                // Single-bit text and nearest-neighbour interpolation keep pixels hard black or
                // white, without anti-aliased greys.
                graphics.PageUnit = GraphicsUnit.Pixel;
                graphics.Clear(Color.White);
                graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = PixelOffsetMode.Half;

                // The call order sets the stacking: images lowest, then barcodes, then frame
                // lines, with text boxes painted last over everything.
                RenderImages(margin, images, graphics, gridDimension);
                RenderBarcodes(margin, barcodes, markerData, graphics, gridDimension, isNegative);
                RenderFrame(componentSettings, graphics, gridDimension, area);

                foreach (ITextBoxSettings text in texts)
                {
                    // Components with a zero row or column span are skipped here, as in the image
                    // and barcode loops.
                    if (text.ColSpan == 0 || text.RowSpan == 0) continue;

                    var fontStyle = _fontStyleFactory.CreateFor(text);
                    string data = GetText(markerData, text);
                    FontArea fontArea = _imageSizeCalculator.CalculateSize(fontStyle, data);
                    
                    var textImage = _imageGenerator.GenerateFor(fontStyle, data, fontArea.FontHeightPx, fontArea.FontWidthPx);
                    var cellDim = GetCellDimension(gridDimension, text);
                    var location = _imageSizeCalculator.CalculateTextLocation(cellDim, fontArea.FontHeightPx, fontArea.FontWidthPx, text, text.Orientation);

                    float scale = _scaleDictionary[text.FontWidth];
                    Orientation angle = text.Orientation;

                    int initTop = location.ItemTopPx - margin.Top;
                    int left = location.ItemLeftPx - margin.Left;

                    // For 180° the start point moves to the far corner of the scaled box. Example:
                    // a 100 by 20 pixel text with Condensed scale 0.75 adds 20 to the top and 75
                    // to the left, so after rotation the text fills the box from the original
                    // point.
                    if (angle == Orientation.M180)
                    {
                        initTop += fontArea.FontHeightPx;
                        left += (int)(fontArea.FontWidthPx * scale);
                    }
                    
                    MoveToStartPoint(initTop, graphics, left);
                    int winAngle = CalculateAngle(angle);
                    // GDI+ prepends these transforms, so each bitmap point is first scaled
                    // horizontally, then rotated, then moved to the start point.
                    graphics.RotateTransform(winAngle);
                    graphics.ScaleTransform(scale, 1);

                    // For ±90° the draw origin moves instead of the start point: P90 draws at y0 =
                    // -height and Minus90 at x0 = -width. After scaling and rotation the text then
                    // covers a box height pixels wide and scaled-width tall, to the right of and
                    // below the start point.
                    int y0 = CalculateY0(fontArea, angle);
                    int x0 = CalculateX0(fontArea, angle);
                    graphics.DrawImage(textImage, new Point(x0, y0));
                    textImage.Dispose();
                    // Back to the identity transform, so the next component starts from the canvas
                    // origin.
                    graphics.ResetTransform();
                }

                graphics.Flush();
            }

            return image;
        }

        private static ICellDimension GetCellDimension(IMarkerGridDimension gridDimension, IGridComponentSettings cellSettings)
        {
            // Rows are indexed first, then columns; a Row or Col outside the grid throws.
            return gridDimension.CellsDimension[cellSettings.Row][cellSettings.Col];
        }

        /// <summary>
        /// Takes the first entry whose Key equals the component Id; when none matches or its Value
        /// is null, the result is an empty string.
        /// </summary>
        private static string GetText(IEnumerable<IMarkerData> markerData, IGridComponentSettings gridComponentSettings)
        {
            return markerData.FirstOrDefault(x => x.Key == gridComponentSettings.Id)?.Value ?? string.Empty;
        }

        /// <summary>
        /// Because the translation is prepended, rotations and scales added after it act around
        /// this point.
        /// </summary>
        private static void MoveToStartPoint(int initTop, Graphics graphics, int left)
        {
            int top = initTop;
            graphics.TranslateTransform(left, top);
        }

        private void RenderImages(Margin margin, IEnumerable<IImageSettings> documentImages, Graphics graphics, IMarkerGridDimension gridDimension)
        {
            foreach (IImageSettings imageSettingse in documentImages)
            {
                if (imageSettingse.ColSpan == 0 || imageSettingse.RowSpan == 0) continue;

                var cellDim = GetCellDimension(gridDimension, imageSettingse);
                ItemLocation imageLocation = _imageSizeCalculator.CalculateItemLocation(cellDim,
                    imageSettingse.ImageHeight,
                    imageSettingse.ImageWidth,
                    imageSettingse,
                    imageSettingse.Orientation);

                // The start point is shifted so that drawing at (0,0) after the rotation fills the
                // calculated location.
                TransformToStartPoint(new Point(imageLocation.ItemLeftPx - margin.Left, imageLocation.ItemTopPx - margin.Top),
                    imageSettingse.ImageHeight, imageSettingse.ImageWidth, graphics, imageSettingse);

                int winAngle = CalculateAngle(imageSettingse.Orientation);
                graphics.RotateTransform(winAngle);

                Bitmap image = _imageConverter.ColorsBitsToBitmap(imageSettingse.ImageData, imageSettingse.ImageWidth,
                    imageSettingse.ImageHeight, Color.Black);

                graphics.DrawImage(image, new Point(0, 0));
                image.Dispose();
                graphics.ResetTransform();
            }
        }

        private void RenderBarcodes(Margin margin, IEnumerable<IBarcodeSettings> documentBarcodes, IList<IMarkerData> markerData, Graphics graphics, IMarkerGridDimension gridDimension, bool isNegative)
        {
            foreach (IBarcodeSettings barcodeSettings in documentBarcodes)
            {
                if (barcodeSettings.ColSpan == 0 || barcodeSettings.RowSpan == 0) continue;

                var cellDim = GetCellDimension(gridDimension, barcodeSettings);
                ItemLocation barcodeLocation =
                    _imageSizeCalculator.CalculateItemLocation(cellDim,
                        barcodeSettings.BarcodeHeight,
                        barcodeSettings.BarcodeWidth,
                        barcodeSettings,
                        barcodeSettings.Orientation);

                TransformToStartPoint(new Point(barcodeLocation.ItemLeftPx - margin.Left, barcodeLocation.ItemTopPx - margin.Top),
                    barcodeSettings.BarcodeHeight, barcodeSettings.BarcodeWidth, graphics, barcodeSettings);

                int winAngle = CalculateAngle(barcodeSettings.Orientation);
                graphics.RotateTransform(winAngle);

                // Looked up the same way as GetText: empty when no entry matches or its value is
                // null.
                string data = markerData.FirstOrDefault(x => x.Key == barcodeSettings.Id)?.Value ?? string.Empty;
                // Exactly one renderer must report support for these settings; Single throws when
                // none or several do.
                Bitmap barcode = _barcodeRenderers
                    .Single(x => x.IsSupported(barcodeSettings))
                    .Render(barcodeSettings, data, isNegative);

                graphics.DrawImage(barcode, new Point(0, 0));
                barcode.Dispose();
                graphics.ResetTransform();
            }
        }

        /// <summary>
        /// Rotating around the start point would swing content out of its box, so the point is
        /// shifted by the rotated extent. Example: a 50-wide, 20-tall image at P90 placed at
        /// (10,30) moves to (30,30) and, once rotated, covers x 10 to 30 and y 30 to 80. Minus90
        /// shifts the top by the width; M180 shifts both.
        /// </summary>
        private static void TransformToStartPoint(Point position, int contentHeight, int contentWidth, Graphics graphics,
            IGridComponentSettings cellSettings)
        {
            int top = position.Y;
            int left = position.X;

            Orientation angle = cellSettings.Orientation;

            if (angle == Orientation.M180)
            {
                top += contentHeight;
                left += contentWidth;
            }
            if (angle == Orientation.Minus90)
            {
                top += contentWidth;
            }
            if (angle == Orientation.P90)
            {
                left += contentHeight;
            }

            MoveToStartPoint(top, graphics, left);
        }

        private void RenderFrame(IEnumerable<IComponentSettings> componentSettings, Graphics graphics, IMarkerGridDimension gridDimension, int area)
        {

                // Only components in the current area feed the frame matrices, so each side gets
                // its own frame.
                var gridCompSettings = componentSettings.OfType<IGridComponentSettings>()
                    .Where(x=>x.Area == area)
                    .ToList();

                int rows = gridDimension.RowsDimension.Count;
                int columns = gridDimension.ColumnsDimension.Count;

                // The builder returns one array of line styles for each horizontal and each
                // vertical line; this method passes 0 as areaTopOffset to both renderers.
                FrameLine[][] horizontalMatrix = _frameMatrixBuilder.CreateHorizontalLinesMatrix(gridCompSettings, rows, columns);
                FrameLine[][] verticalMatrix = _frameMatrixBuilder.CreateVerticalLinesMatrix(gridCompSettings, rows, columns);

                RenderHorizontalLines(graphics, gridDimension.RowsDimension, horizontalMatrix,
                    gridDimension.ColumnsDimension, 0);

                RenderVerticalLines(graphics, gridDimension.ColumnsDimension, verticalMatrix,
                    gridDimension.RowsDimension, 0);
            
        }

        private static void RenderVerticalLines(Graphics graphics, IList<int> columnsDimension,
            FrameLine[][] verticalMatrix, IList<int> rowsSize, int areaTopOffset)
        {
            // Copying the list keeps the edge adjustments below from changing the grid dimension
            // itself.
            var columns = columnsDimension.ToList();

            // The first line sits 2 pixels in, and the outer columns shrink by 2 and 1, so the
            // 3-pixel pens at both edges stay inside the canvas. Example: columns 40, 40, 40 put
            // lines at x = 2, 40, 80 and 119 in a 120-wide image; a single 40 column becomes 37.
            int initLeft = 2;
            columns[0] -= 2;
            columns[columns.Count - 1] -= 1;
            for (int col = 0; col < verticalMatrix.Length; col++)
            {
                CreateVerticalLine(verticalMatrix[col], rowsSize, initLeft, graphics, areaTopOffset);

                // The guard lets the matrix hold more lines than there are columns without reading
                // past the list.
                if (col < columns.Count)
                {
                    initLeft += columns[col];
                }
            }
        }

        private static void RenderHorizontalLines(Graphics graphics, IList<int> rowsDimension,
            FrameLine[][] horizontalMatrix, IList<int> columnsSize, int areaTopOffset)
        {
            var rows = rowsDimension.ToList();
            // Same edge rule as the vertical lines: rows 40, 40, 40 put horizontal lines at y = 2,
            // 40, 80 and 119.
            int initTop = 2 + areaTopOffset;
            rows[0] -= 2;
            rows[rows.Count - 1] -= 1;
            for (int row = 0; row < horizontalMatrix.Length; row++)
            {
                CreateHorizontalLine(horizontalMatrix[row], columnsSize, initTop, graphics);

                if (row < rows.Count)
                {
                    initTop += rows[row];
                }
            }
        }

        /// <summary>
        /// Draws one vertical line as per-row segments: each Solid entry draws the segment spanning
        /// that row, and any other value leaves a gap. Segment ends use the unadjusted row heights,
        /// so frameLines must not be longer than rowsSize.
        /// </summary>
        private static void CreateVerticalLine(FrameLine[] frameLines, IList<int> rowsSize, int leftOffset, Graphics graphics, int areaTopOffset)
        {
            using (var line = new Pen(Color.Black, 3))
            {
                Point pos1 = new Point(leftOffset, areaTopOffset);
                int currentRow = areaTopOffset;
                for (int row = 0; row < frameLines.Length; row++)
                {
                    currentRow += rowsSize[row];
                    var current = frameLines[row] == FrameLine.Solid;

                    var pos2 = new Point(leftOffset, currentRow);

                    if (current)
                    {
                        graphics.DrawLine(line, pos1, pos2);
                    }


                    // pos1 moves on whether or not a segment was drawn, keeping later segments on
                    // row boundaries.
                    pos1 = pos2;
                }
            }
        }

        /// <summary>
        /// Horizontal counterpart starting at x = 0. Example: with columns 40 and 60 and entries
        /// Solid then any other value, only 0 to 40 is drawn.
        /// </summary>
        private static void CreateHorizontalLine(FrameLine[] frameLines, IList<int> columnsSize, int topOffset, Graphics graphics)
        {
            using (var line = new Pen(Color.Black, 3))
            {
                Point pos1 = new Point(0, topOffset);
                int currentCol = 0;
                for (int col = 0; col < frameLines.Length; col++)
                {
                    currentCol += columnsSize[col];
                    var current = frameLines[col] == FrameLine.Solid;

                    var pos2 = new Point(currentCol, topOffset);

                    if (current)
                    {
                        graphics.DrawLine(line, pos1, pos2);
                    }


                    pos1 = pos2;
                }
            }
        }

        private static int CalculateX0(FontArea area, Orientation orientation)
        {
            if (orientation == Orientation.Minus90)
                return -area.FontWidthPx;

            return 0;
        }

        private static int CalculateY0(FontArea area, Orientation orientation)
        {
            if (orientation == Orientation.P90)
                return -area.FontHeightPx;

            return 0;
        }

        /// <summary>
        /// GDI+ angles turn clockwise on the y-down canvas; any orientation not listed is drawn
        /// unrotated.
        /// </summary>
        private static int CalculateAngle(Orientation orientation)
        {
            if (orientation == Orientation.Minus90)
                return 270;

            if (orientation == Orientation.M180)
                return 180;

            if (orientation == Orientation.P90)
                return 90;

            return 0;
        }


        /// <summary>
        /// Parameters come height first, while the Bitmap constructor takes width first; callers
        /// clear the new bitmap to white before drawing.
        /// </summary>
        public static Bitmap InitImage(int height, int width)
        {
            var image = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            image.SetResolution(300, 300);
            return image;
        }

    }
}
