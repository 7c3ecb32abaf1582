/*
 * Builds the WPF geometries that draw a frame component's grid on a marker, and sizes the marker
 * from the frame settings. PreRefresh gets the grid dimension from the position calculator and
 * stores its cell rectangles in the marker's CellsMatrix, for one area or for front and back. It
 * then sets the marker width and asks the matrix builder for horizontal and vertical line-type
 * matrices per side. CreateGeometry walks those matrices into solid frame lines and dotted layout
 * lines; separator, side and cut lines are added, and each geometry is frozen and assigned to the
 * component's front and back holders. A rotated back side is turned by the rotate service for
 * ladder media and by reversed drawing otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Services;
using ILadderComponentsRotateService = Ralsalor.Printing.MkSeriesDevices.Services.ILadderComponentsRotateService;
using Orientation = Ralsalor.Core.MarkerComponents.Orientation;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.ComponentPreRefreshServices
{
    public class FrameComponentPreRefreshService : IComponentPreRefreshService
    {
        private readonly IMarkerComponentsPositionCalculator _markerComponentsPositionCalculator;
        private readonly IFrameMatrixBuilder _frameMatrixBuilder;
        /// <summary>
        /// Used only in CalculateMarkerGridDimension, for ladder media whose back side is rotated.
        /// </summary>
        private readonly ILadderComponentsRotateService _componentsRotateService;

        public FrameComponentPreRefreshService(
            IMarkerComponentsPositionCalculator markerComponentsPositionCalculator,
            IFrameMatrixBuilder frameMatrixBuilder,
            ILadderComponentsRotateService frameFixer)
        {
            _markerComponentsPositionCalculator = markerComponentsPositionCalculator;
            _frameMatrixBuilder = frameMatrixBuilder;
            _componentsRotateService = frameFixer;
        }

        /// <summary>
        /// PreRefresh casts to the frame view model without testing, so it depends on this check
        /// being applied first.
        /// </summary>
        public bool IsSupported(IComponentViewModel viewModel)
        {
            return viewModel is IFrameComponentViewModel;
        }

        public void PreRefresh(IComponentViewModel viewModel)
        {
            var frameComponent = (IFrameComponentViewModel)viewModel;

            var frameSetting = frameComponent.Settings as IFrameSettings;
            // Components whose settings are not frame settings are left untouched, so their
            // CellsMatrix and geometries keep their earlier values.
            if (frameSetting == null)
            {
                return;
            }

            var doubleSideSetting = frameSetting as IDoubleSideFrameSettings;
            var markerViewModel = frameComponent.MarkerViewModel;
            // A frame width of zero marks the marker as auto-sized; UpdateMarkerWidth then derives
            // the width from the grid's columns.
            markerViewModel.IsAuto = frameSetting.Width == 0;

            // Double-sided settings need a second cell area, so the jagged CellsMatrix gets two
            // top-level slots instead of one.
            var numberOfAreasToPrint = doubleSideSetting != null ? 2 : 1;

            var componentSettings = ExtractComponentSettings(frameComponent);
            // The height is divided by 12 here and multiplied back by 12 for topMargin, so
            // topMargin ends up as the marker height rounded up; a height of 301 gives 301.
            var areaHeightInCm = (decimal)markerViewModel.Height / 12;
            var rotatedBackSide = markerViewModel.RotatedBackSide;
            IMarkerGridDimension gridDimension = CalculateMarkerGridDimension(areaHeightInCm, componentSettings, markerViewModel, rotatedBackSide);

            // CellsMatrix is replaced on every refresh; the image and text pre-refresh services
            // index it by area, row and column, so it must be filled before they run.
            markerViewModel.CellsMatrix = new ICellDimension[numberOfAreasToPrint][][];
            markerViewModel.CellsMatrix[MarkerArea.Front] = gridDimension.CellsDimension;
            // Only the Mk10Dh printer code gets a minimum size, taken from the grid's minimum
            // width.
            if (markerViewModel.PrinterId == PrintersCodes.Mk10Dh)
            {
                markerViewModel.MinSize = gridDimension.MinWidth;
            }
            // The back cells are filled only when the calculator returns a double-sided grid;
            // otherwise a second slot, if present, stays null.
            var dblSideGridDimension = gridDimension as IDoubleSideMarkerGridDimension;
            var doubleSideMarker = dblSideGridDimension != null;
            if (doubleSideMarker)
            {
                markerViewModel.CellsMatrix[MarkerArea.Back] = dblSideGridDimension.BackSide.CellsDimension;
            }

            // Runs after the grid is calculated because an auto width sums the grid's column
            // widths.
            UpdateMarkerWidth(frameComponent, frameSetting, gridDimension.ColumnsDimension);

            // get horiztonal and vertical lines matrixes
            var gridSettings = componentSettings.OfType<IGridComponentSettings>().ToList();
            // Each side uses only the grid settings of its own area; the front uses the frame's
            // row and column counts, the back the sizes of the BackRows and BackColumns lists.
            var frontGridSetting = gridSettings.Where(x => x.Area == MarkerArea.Front).ToList();
            var horizontalLinesMatrix = _frameMatrixBuilder.CreateHorizontalLinesMatrix(frontGridSetting, frameSetting.RowsNumber, frameSetting.ColumnsNumber);
            var verticalLinesMatrix = _frameMatrixBuilder.CreateVerticalLinesMatrix(frontGridSetting, frameSetting.RowsNumber, frameSetting.ColumnsNumber);

            FrameLine[][] doubleSideHorizontalLinesMatrix = null;
            FrameLine[][] doubleSideVerticalLinesMatrix = null;
            if (doubleSideSetting != null)
            {
                var backGridSetting = gridSettings.Where(x => x.Area == MarkerArea.Back).ToList();
                var backRows = doubleSideSetting.BackRows.Count;
                var backColumns = doubleSideSetting.BackColumns.Count;
                doubleSideHorizontalLinesMatrix = _frameMatrixBuilder.CreateHorizontalLinesMatrix(backGridSetting, backRows, backColumns);
                doubleSideVerticalLinesMatrix = _frameMatrixBuilder.CreateVerticalLinesMatrix(backGridSetting, backRows, backColumns);
            }

            var topMargin = (int)Math.Ceiling(areaHeightInCm * 12);

            var marginDescription = new Margin(frameSetting.MarginTopInMm, frameSetting.MarginLeftInMm);

            var geometry = new StreamGeometry();
            using (StreamGeometryContext ctx = geometry.Open())
            {
                // The front solid geometry draws only Solid segments and is never rotated;
                // separator lines go into the same stream when the cut option asks for them.
                CreateGeometry(gridDimension, horizontalLinesMatrix, verticalLinesMatrix, FrameLine.Solid, ctx, new Margin(frameSetting.MarginTopInMm, frameSetting.MarginLeftInMm), false);
                if (frameSetting.CutOption == CutOption.SeparatorLines)
                {
                    CreateSeparatorLines(new System.Drawing.Size(markerViewModel.Width, markerViewModel.Height), ctx);
                }
            }
            // Freezing makes the geometry read-only so it can be shared with the view; every
            // geometry below is frozen before it is assigned.
            geometry.Freeze();
            frameComponent.FrameGeometryFront.FrameGeometry = geometry;

            // The back geometry is always created; for a single-sided marker it holds only the
            // separator lines, or nothing.
            var doubleSideGeometry = new StreamGeometry();
            using (StreamGeometryContext ctx = doubleSideGeometry.Open())
            {
                if (doubleSideMarker)
                {
                    var backSideDimension = dblSideGridDimension.BackSide;
                    // Only non-ladder media is mirrored while drawing; for ladder media the back
                    // cells were already turned by the rotate service in
                    // CalculateMarkerGridDimension.
                    var rotate = !(markerViewModel.Media.MediaDimension is ILadderMediaDimension) && rotatedBackSide;
                    CreateGeometry(backSideDimension, doubleSideHorizontalLinesMatrix, doubleSideVerticalLinesMatrix, FrameLine.Solid, ctx, marginDescription, rotate);
                }

                if (frameSetting.CutOption == CutOption.SeparatorLines)
                {
                    CreateSeparatorLines(new System.Drawing.Size(markerViewModel.Width, markerViewModel.Height), ctx);
                }
            }
            doubleSideGeometry.Freeze();
            frameComponent.FrameGeometryBack.FrameGeometry = doubleSideGeometry;

            var layoutGeometry = new StreamGeometry();
            using (StreamGeometryContext ctx = layoutGeometry.Open())
            {
                // Layout geometries reuse the same matrices but draw only Dotted segments, so each
                // geometry holds a single line type.
                CreateGeometry(gridDimension, horizontalLinesMatrix, verticalLinesMatrix, FrameLine.Dotted, ctx, new Margin(frameSetting.MarginTopInMm, frameSetting.MarginLeftInMm), false);
            }
            layoutGeometry.Freeze();
            frameComponent.FrameGeometryFront.LayoutGeometry = layoutGeometry;

            var doubleLayoutGeometry = new StreamGeometry();
            using (StreamGeometryContext ctx = doubleLayoutGeometry.Open())
            {
                if (doubleSideMarker)
                {
                    // This dotted layout uses the same ladder check as the solid back lines.
                    var rotateLayout = !(markerViewModel.Media.MediaDimension is ILadderMediaDimension) && rotatedBackSide;
                    CreateGeometry(dblSideGridDimension.BackSide, doubleSideHorizontalLinesMatrix, doubleSideVerticalLinesMatrix, FrameLine.Dotted, ctx, marginDescription, rotateLayout);
                }
            }
            doubleLayoutGeometry.Freeze();
            frameComponent.FrameGeometryBack.LayoutGeometry = doubleLayoutGeometry;

            // The side geometry is one horizontal line across the marker width at topMargin, drawn
            // only for double-sided markers; otherwise it stays empty.
            var geometrySide = new StreamGeometry();
            if (doubleSideMarker)
            {
                using (StreamGeometryContext ctx = geometrySide.Open())
                {
                    ctx.BeginFigure(new Point(0, topMargin), false, false);
                    ctx.LineTo(new Point(markerViewModel.Width, topMargin), true, true);
                }
            }
            geometrySide.Freeze();
            frameComponent.FrameGeometryFront.SideGeometry = geometrySide;

            // One cut geometry and one dash pattern are shared by the front and back holders.
            var cutGeometry = CreateCutGeometry(new System.Drawing.Size(markerViewModel.Width, markerViewModel.Height), frameSetting.CutOption, markerViewModel.ContinousMedia);
            var cutStrokeDash = CreateCutStrokeDash(frameSetting.CutOption);
            frameComponent.FrameGeometryFront.CutGeometry = cutGeometry;
            frameComponent.FrameGeometryFront.CutStrokeDash = cutStrokeDash;
            frameComponent.FrameGeometryBack.CutGeometry = cutGeometry;
            frameComponent.FrameGeometryBack.CutStrokeDash = cutStrokeDash;
        }

        /// <summary>
        /// For non-ladder media the calculator receives the rotatedBackSide flag itself. For ladder
        /// media it is always called with false; when the back side is rotated, the back of a
        /// double-sided result is then turned in place by the rotate service. Single-sided results
        /// and unrotated markers are returned exactly as calculated.
        /// </summary>
        private IMarkerGridDimension CalculateMarkerGridDimension(decimal height, IList<IComponentSettings> componentSettings, IMarkerViewModel markerViewModel, bool rotatedBackSide)
        {
            if (!(markerViewModel.Media.MediaDimension is ILadderMediaDimension))
            {
                return _markerComponentsPositionCalculator.CalculateMarkerGridDimension(height, componentSettings, markerViewModel.GetComponentsModel(), rotatedBackSide, markerViewModel.SelectableMarkersList.AutoSize);
            }
            var result = _markerComponentsPositionCalculator.CalculateMarkerGridDimension(height, componentSettings, markerViewModel.GetComponentsModel(), false, markerViewModel.SelectableMarkersList.AutoSize);
            var dblSideGridDimension = result as IDoubleSideMarkerGridDimension;
            if (dblSideGridDimension == null)
            {
                return result;
            }
            if (!rotatedBackSide)
            {
                return dblSideGridDimension;
            }
            _componentsRotateService.Rotate(dblSideGridDimension.BackSide, componentSettings, MarkerArea.Back);
            return dblSideGridDimension;
        }

        /// <summary>
        /// Cross maps to "2 0", Graph to "4 4", and every other cut option to "0 2".
        /// </summary>
        private static string CreateCutStrokeDash(CutOption cutOption)
        {
            if (cutOption == CutOption.Cross)
            {
                return "2 0";
            }
            if (cutOption == CutOption.Graph)
            {
                return "4 4";
            }
            return "0 2";
        }

        private static IList<IComponentSettings> ExtractComponentSettings(IFrameComponentViewModel component)
        {
            // Falls back to an empty list when the component has no marker view model or the
            // marker returns null, so the grid-setting filters simply find nothing.
            return component.MarkerViewModel?.GetComponentsSettings() ?? new List<IComponentSettings>();
        }

        /// <summary>
        /// The frame width is scaled by 12 and truncated. Zero means auto: the width becomes the
        /// sum of the column widths plus the left margin counted on both sides. Columns 100 and 150
        /// with a margin of 2 give 250 + 48 = 298, while a frame width of 5 gives 60.
        /// </summary>
        private static void UpdateMarkerWidth(IFrameComponentViewModel component, IFrameSettings frameSetting, IList<int> columnsSize)
        {
            int width = (int)(frameSetting.Width * 12);
            if (width == 0)
            {
                width = columnsSize.Sum(x => x) + (int)(frameSetting.MarginLeftInMm * 2 * 12);
            }
            component.MarkerViewModel.Width = width;
        }

        /// <summary>
        /// Starts an unfilled, open figure at the origin, scales both margins by 12 and rounds up
        /// (1.5 gives 18). It then draws each horizontal matrix row at successive row offsets and
        /// each vertical row at successive column offsets. The line helpers move to each line's
        /// start without stroking, so separate lines never join.
        /// </summary>
        private static void CreateGeometry(IMarkerGridDimension gridDimension, IList<FrameLine[]> horizontalMatrix, IList<FrameLine[]> verticalMatrix, FrameLine frameLineTypeToPrint, StreamGeometryContext ctx, Margin marginDescription, bool rotatedBackSide)
        {
            var columnsSize = gridDimension.ColumnsDimension;
            var rowsSize = gridDimension.RowsDimension;
            ctx.BeginFigure(new Point(0, 0), false, false);
            var topMargin = (int)Math.Ceiling(marginDescription.MarginTop * 12);
            var leftMargin = (int)Math.Ceiling(marginDescription.MarginLeft * 12);

            if (rotatedBackSide)
            {
                RenderRotatedLines(gridDimension, horizontalMatrix, verticalMatrix, frameLineTypeToPrint, ctx, topMargin, leftMargin);
                return;
            }           
            var topMarginValue = topMargin;
            var leftMarginValue = leftMargin;
            for (var i = 0; i < horizontalMatrix.Count; i++)
            {
                CreateHorizontalLine(horizontalMatrix[i], columnsSize, topMarginValue, leftMargin, ctx, frameLineTypeToPrint);
                // The guard keeps the offset from reading past the last row when the matrix holds
                // more lines than there are rows.
                if (i < rowsSize.Count)
                {
                    topMarginValue += rowsSize[i];
                }
            }
            for (var i = 0; i < verticalMatrix.Count; i++)
            {
                CreateVerticalLine(verticalMatrix[i], rowsSize, leftMarginValue, topMargin, ctx, frameLineTypeToPrint);
                if (i < columnsSize.Count)
                {
                    leftMarginValue += columnsSize[i];
                }
            }
        }

        /// <summary>
        /// Draws the same grid turned by 180 degrees: offsets start at the bottom and right edges
        /// and step back by each row or column size, and each line's segments and sizes are
        /// reversed. With rows of 40 and 60 and no margin, horizontal lines land at 100, 60 and 0
        /// instead of 0, 40 and 100.
        /// </summary>
        private static void RenderRotatedLines(IMarkerGridDimension gridDimension, IList<FrameLine[]> horizontalMatrix, IList<FrameLine[]> verticalMatrix, FrameLine frameLineTypeToPrint, StreamGeometryContext ctx, int topMargin, int leftMargin)
        {
            var columnsSize = gridDimension.ColumnsDimension;
            var rowsSize = gridDimension.RowsDimension;
            var topMarginValue = topMargin + rowsSize.Sum();
            var leftMarginValue = leftMargin + columnsSize.Sum();
            for (var i = 0; i < horizontalMatrix.Count; i++)
            {
                CreateHorizontalLine(horizontalMatrix[i].Reverse().ToList(), columnsSize.Reverse().ToList(), topMarginValue, leftMargin, ctx, frameLineTypeToPrint);
                if (i < rowsSize.Count)
                {
                    topMarginValue -= rowsSize[i];
                }
            }
            for (var i = 0; i < verticalMatrix.Count; i++)
            {
                CreateVerticalLine(verticalMatrix[i].Reverse().ToList(), rowsSize.Reverse().ToList(), leftMarginValue, topMargin, ctx, frameLineTypeToPrint);
                if (i < columnsSize.Count)
                {
                    leftMarginValue -= columnsSize[i];
                }
            }
        }

        /// <summary>
        /// Adds full-height vertical lines at the left and right edges, each as its own figure so
        /// they do not connect to the grid path.
        /// </summary>
        private static void CreateSeparatorLines(System.Drawing.Size markerSize, StreamGeometryContext ctx)
        {
            ctx.BeginFigure(new Point(0, 0), false, false);
            ctx.LineTo(new Point(0, markerSize.Height), true, true);
            ctx.BeginFigure(new Point(markerSize.Width, 0), false, false);
            ctx.LineTo(new Point(markerSize.Width, markerSize.Height), true, true);
        }

        /// <summary>
        /// Returns an empty frozen geometry unless the media is continuous and the cut option is
        /// Cross or Graph; in that case it holds one vertical line two units inside the right edge.
        /// </summary>
        private static StreamGeometry CreateCutGeometry(System.Drawing.Size markerSize, CutOption cutOption, bool continuousMedia)
        {
            var geometry = new StreamGeometry();
            using (StreamGeometryContext ctx = geometry.Open())
            {
                if (continuousMedia && (cutOption == CutOption.Cross || cutOption == CutOption.Graph))
                {
                    ctx.BeginFigure(new Point(markerSize.Width - 2, 0), false, false);
                    ctx.LineTo(new Point(markerSize.Width - 2, markerSize.Height), true, true);
                }
            }
            geometry.Freeze();
            return geometry;
        }

        /// <summary>
        /// Works like CreateHorizontalLine but downward: each segment advances by its row height
        /// from topMargin and is stroked only when its type matches. rowsSize must be at least as
        /// long as frameLines, since it is indexed per segment.
        /// </summary>
        private static void CreateVerticalLine(IList<FrameLine> frameLines, IList<int> rowsSize, int leftOffset, int topMargin, StreamGeometryContext ctx, FrameLine frameLineTypeToPrint)
        {
            ctx.LineTo(new Point(leftOffset, topMargin), false, false);
            var point = topMargin;
            for (var rowIndex = 0; rowIndex < frameLines.Count; rowIndex++)
            {
                point += rowsSize[rowIndex];
                var draw = frameLines[rowIndex] == frameLineTypeToPrint;
                ctx.LineTo(new Point(leftOffset, point), draw, draw);
            }
        }

        /// <summary>
        /// Moves unstroked to the line start, then adds one point per segment, stroking it only
        /// when its type matches. For columns 100 and 150, types Solid and Dotted, left 24 and top
        /// 18, drawing Solid strokes (24,18)-(124,18) and skips to (274,18).
        /// </summary>
        private static void CreateHorizontalLine(IList<FrameLine> frameLines, IList<int> columnsSize, int topOffset, int leftMargin, StreamGeometryContext ctx, FrameLine frameLineTypeToPrint)
        {
            ctx.LineTo(new Point(leftMargin, topOffset), false, false);
            var point = leftMargin;
            for (var colIndex = 0; colIndex < frameLines.Count; colIndex++)
            {
                point += columnsSize[colIndex];
                var draw = frameLines[colIndex] == frameLineTypeToPrint;
                ctx.LineTo(new Point(point, topOffset), draw, draw);
            }
        }
    }
}
