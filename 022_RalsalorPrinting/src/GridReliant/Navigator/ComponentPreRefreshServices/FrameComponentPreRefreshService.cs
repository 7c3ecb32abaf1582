/*
 * Rebuilds what a frame component needs for display before it is refreshed: the marker's cell
 * grid, its width and frozen WPF geometries for grid lines, layout gaps, the side divider and cut
 * marks. PreRefresh asks the position calculator for the grid dimension through GetGridDimension,
 * stores its cell matrices on the marker and derives the frame width from its column sizes. The
 * frame matrix builder turns the front and, for double-sided settings, back grid components into
 * horizontal and vertical line models. The Solid and Gap geometry writers then draw these into
 * separate front and back StreamGeometry objects. Border and cut geometry depend only on the sheet
 * size and CutOption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Services;
using static Ralsalor.Core.PrintersCodes;
using Point = System.Windows.Point;
using Size = System.Drawing.Size;
using CutOption = Norbeza.Core.Components.Enums.CutOption;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    /// <summary>
    /// Handles only frame view models; PreRefresh casts without a type check, so a non-frame view
    /// model passed to it throws InvalidCastException.
    /// </summary>
    public class FrameComponentPreRefreshService : IComponentPreRefreshService
    {
        private readonly IMarkerComponentsPositionCalculator _markerComponentsPositionCalculator;
        private readonly IFrameMatrixBuilder _frameMatrixBuilder;
        private readonly IAdvancedComponentsRotateService _advancedComponentsRotateService;
        /// <summary>
        /// Fixed to the navigator resolution from the Resolutions singleton rather than injected,
        /// so every pixel and millimetre conversion here uses that one dots-per-millimetre value.
        /// </summary>
        private readonly IResolution _resolution;
        /// <summary>
        /// Looked up by FrameLine kind with Single, so exactly one writer must support Solid and
        /// exactly one must support Gap, or PreRefresh throws.
        /// </summary>
        private readonly IFrameGeometryWriter[] _frameGeometryWriters;

        public FrameComponentPreRefreshService(
            IMarkerComponentsPositionCalculator markerComponentsPositionCalculator,
            IFrameMatrixBuilder frameMatrixBuilder,
            IAdvancedComponentsRotateService frameFixer,
            IFrameGeometryWriter[] frameGeometryWriters)
        {
            _markerComponentsPositionCalculator = markerComponentsPositionCalculator;
            _frameMatrixBuilder = frameMatrixBuilder;
            _advancedComponentsRotateService = frameFixer;
            // Not a constructor parameter; read once here, and the same value is passed to the
            // position calculator in GetGridDimension.
            _resolution = Resolutions.Instance.Navigator;
            _frameGeometryWriters = frameGeometryWriters;
        }

        public bool IsSupported(IComponentViewModel viewModel) => viewModel is IFrameComponentViewModel;

        public void PreRefresh(IComponentViewModel viewModel)
        {
            // Returns early, changing nothing, when Settings is not frame settings; every later
            // step assumes frameSettings is set.
            var frameViewModel = (IFrameComponentViewModel)viewModel;
            var frameSettings = frameViewModel.Settings as IFrameSettings;
            if (frameSettings is null)
            {
                return;
            }

            var doubleSideFrameSettings = frameSettings as IDoubleSideFrameSettings;
            var markerViewModel = frameViewModel.MarkerViewModel;
            // A frame width of 0 means auto width, which CalculateFrameWidth then fills from the
            // grid's column sizes.
            markerViewModel.IsAuto = frameSettings.Width == 0;
            // The cell matrix gets one slot per side: 1 for plain frame settings, 2 when they are
            // double-sided.
            var gridsCount = doubleSideFrameSettings is null ? 1 : 2;
            var componentSettingsList = GetComponentsSettings(frameViewModel);
            // Marker height in pixels converted to millimetres for the calculator; for example 800
            // px at 8 dots per mm gives 100 mm. It is converted back to pixels for sheetHeightInPx
            // further down.
            var markerSizeInMm = markerViewModel.Height / _resolution.DotsPerMillimeter;
            var markerRotatedViewModel = markerViewModel.RotatedBackSide;
            var markerGridDimension = GetGridDimension(markerSizeInMm, componentSettingsList, markerViewModel, markerRotatedViewModel);
            // MarkerArea.Front and MarkerArea.Back serve as indexes into this array. The Back slot
            // is filled only when the calculator returns a double-sided grid; otherwise it stays
            // null.
            markerViewModel.CellsMatrix = new ICellDimension[gridsCount][][];
            markerViewModel.CellsMatrix[MarkerArea.Front] = markerGridDimension.CellsDimension;

            // Only for the Mk10Dh printer code does the grid's minimum width become the marker's
            // MinSize.
            if (markerViewModel.PrinterId == Mk10Dh)
            {
                markerViewModel.MinSize = markerGridDimension.MinWidth;
            }

            var doubleSideMarkerGridDimension = markerGridDimension as IDoubleSideMarkerGridDimension;
            var isDoubleSideMarkerGridDimension = doubleSideMarkerGridDimension is not null;
            if (isDoubleSideMarkerGridDimension)
            {
                markerViewModel.CellsMatrix[MarkerArea.Back] = doubleSideMarkerGridDimension.BackSide.CellsDimension;
            }

            // Must run after the grid dimension is known, because an auto-width frame is sized
            // from ColumnsDimension; the resulting width is then used for every border, side and
            // cut geometry below.
            CalculateFrameWidth(frameViewModel, frameSettings, markerGridDimension.ColumnsDimension);

            // Grid component settings are split by Area: the front matrices use the frame's
            // RowsNumber and ColumnsNumber, the back ones the counts of BackRows and BackColumns.
            var gridComponentSettings = componentSettingsList.OfType<IGridComponentSettings>().ToList();
            var horizontalLineModels = _frameMatrixBuilder.CreateHorizontalLinesMatrix(
                gridComponentSettings.Where(x => x.Area == MarkerArea.Front).ToList(),
                frameSettings.RowsNumber,
                frameSettings.ColumnsNumber);
            var verticalLineModels = _frameMatrixBuilder.CreateVerticalLinesMatrix(
                gridComponentSettings.Where(x => x.Area == MarkerArea.Front).ToList(),
                frameSettings.RowsNumber,
                frameSettings.ColumnsNumber);
            // Left null for single-sided settings; they are passed to the writers only when the
            // grid dimension is double-sided.
            IFrameLineModel[][] horizontalLinesModelsBack = null;
            IFrameLineModel[][] verticalLinesModelsBack = null;
            if (doubleSideFrameSettings is not null)
            {
                var componentSettings =
                    gridComponentSettings.Where(x => x.Area == MarkerArea.Back).ToList();
                var gridRowsNumber = doubleSideFrameSettings.BackRows.Count;
                var gridColumnsNumber = doubleSideFrameSettings.BackColumns.Count;
                horizontalLinesModelsBack = _frameMatrixBuilder.CreateHorizontalLinesMatrix(
                    componentSettings,
                    gridRowsNumber,
                    gridColumnsNumber);
                verticalLinesModelsBack = _frameMatrixBuilder.CreateVerticalLinesMatrix(
                    componentSettings,
                    gridRowsNumber,
                    gridColumnsNumber);
            }

            var margin = new MarginDescription(frameSettings.MarginTopInMm, frameSettings.MarginLeftInMm);
            var buildFrameGeometryFront = new StreamGeometry { FillRule = FillRule.Nonzero };
            using (var context = buildFrameGeometryFront.Open())
            {
                // Single throws if zero or several writers support Solid, so the ?. after it
                // never sees null.
                var frameGeometryWriter =
                    _frameGeometryWriters.Single(x => x.IsSupported(FrameLine.Solid));

                frameGeometryWriter?.WriteFor(
                    context,
                    markerGridDimension,
                    horizontalLineModels,
                    verticalLineModels,
                    new MarginDescription(frameSettings.MarginTopInMm, frameSettings.MarginLeftInMm));
                // Cut gives solid edges on both sides, and Perforate gives dashed
                // edges. The same edges are drawn again on the back geometry so both views show
                // them.
                if (frameSettings.CutOption == CutOption.Cut)
                {
                    WriteBorderFans(new Size(markerViewModel.Width, markerViewModel.Height), context);
                }

                if (frameSettings.CutOption == CutOption.Perforate)
                {
                    WriteBordersPerforated(new Size(markerViewModel.Width, markerViewModel.Height), context);
                }
            }
            buildFrameGeometryFront.Freeze();
            frameViewModel.FrameGeometryFront.FrameGeometry = buildFrameGeometryFront;

            // The back frame geometry draws grid lines only for a double-sided grid, but it gets
            // the same Cut or Perforate edges as the front, so a single-sided frame still has a
            // back geometry holding just those edges, or nothing.
            var buildFrameGeometryBack = new StreamGeometry { FillRule = FillRule.Nonzero };
            using (var context = buildFrameGeometryBack.Open())
            {
                if (isDoubleSideMarkerGridDimension)
                {
                    var backGridDimension = doubleSideMarkerGridDimension.BackSide;
                    var markerMediaDimension = markerViewModel.Media.MediaDimension;
                    // For ladder media the back side was already rotated through the rotate
                    // service in GetGridDimension, so the writer gets false there; for other media
                    // it gets the marker's RotatedBackSide flag.
                    var rotatedBack = !(markerMediaDimension is ILadderMediaDimension or IWmLadderMediaDimension) &&
                                      markerRotatedViewModel;
                    var frameGeometryWriter =
                        _frameGeometryWriters.Single(x => x.IsSupported(FrameLine.Solid));
                    frameGeometryWriter?.WriteFor(
                        context,
                        backGridDimension,
                        horizontalLinesModelsBack,
                        verticalLinesModelsBack,
                        margin,
                        rotatedBack);
                }

                if (frameSettings.CutOption == CutOption.Cut)
                {
                    WriteBorderFans(new Size(markerViewModel.Width, markerViewModel.Height), context);
                }

                if (frameSettings.CutOption == CutOption.Perforate)
                {
                    WriteBordersPerforated(new Size(markerViewModel.Width, markerViewModel.Height), context);
                }
            }
            buildFrameGeometryBack.Freeze();
            frameViewModel.FrameGeometryBack.FrameGeometry = buildFrameGeometryBack;

            // Ceiling turns the millimetre height back into whole pixels. 100 mm at 8 dots per mm
            // gives 800, and a fractional result such as 799.2 rounds up to 800.
            var sheetHeightInPx = (int)Math.Ceiling(markerSizeInMm * _resolution.DotsPerMillimeter);
            // The layout geometries use the Gap writer with the same line models as the frame
            // geometries, and are stored as LayoutGeometry next to FrameGeometry.
            var layoutGeometry = new StreamGeometry { FillRule = FillRule.Nonzero };
            using (var context = layoutGeometry.Open())
            {
                var frameGeometryWriter =
                    _frameGeometryWriters.Single(x => x.IsSupported(FrameLine.Gap));
                frameGeometryWriter?.WriteFor(
                    context,
                    markerGridDimension,
                    horizontalLineModels,
                    verticalLineModels,
                    new MarginDescription(frameSettings.MarginTopInMm, frameSettings.MarginLeftInMm));
            }
            layoutGeometry.Freeze();
            frameViewModel.FrameGeometryFront.LayoutGeometry = layoutGeometry;

            var layoutGeometryBack = new StreamGeometry { FillRule = FillRule.Nonzero };
            using (var context = layoutGeometryBack.Open())
            {
                if (isDoubleSideMarkerGridDimension)
                {
                    var backGridDimension = doubleSideMarkerGridDimension.BackSide;
                    var frameGeometryWriter =
                        _frameGeometryWriters.Single(x => x.IsSupported(FrameLine.Gap));
                    frameGeometryWriter?.WriteFor(
                        context,
                        backGridDimension,
                        horizontalLinesModelsBack,
                        verticalLinesModelsBack,
                        margin,
                        markerRotatedViewModel);
                }
            }
            layoutGeometryBack.Freeze();
            frameViewModel.FrameGeometryBack.LayoutGeometry = layoutGeometryBack;

            // For a double-sided grid this is a single horizontal line at the sheet height across
            // the full marker width. Otherwise it stays an empty frozen geometry, so SideGeometry
            // is never null.
            var backGeometry = new StreamGeometry() { FillRule = FillRule.Nonzero };
            if (isDoubleSideMarkerGridDimension)
            {
                using (var context = backGeometry.Open())
                {
                    context.BeginFigure(new Point(0, sheetHeightInPx), false, false);
                    context.LineTo(new Point(markerViewModel.Width, sheetHeightInPx), true, true);
                }
            }

            backGeometry.Freeze();
            frameViewModel.FrameGeometryFront.SideGeometry = backGeometry;
            // One frozen cut geometry and dash pattern are shared by the front and back views.
            var cutGeometry = GetCutGeometry(new Size(markerViewModel.Width, markerViewModel.Height),
                frameSettings.CutOption, markerViewModel.ContinousMedia);
            var cutStrokeDash = GetCutStrokeDash(frameSettings.CutOption);
            frameViewModel.FrameGeometryFront.CutGeometry = cutGeometry;
            frameViewModel.FrameGeometryFront.CutStrokeDash = cutStrokeDash;
            frameViewModel.FrameGeometryBack.CutGeometry = cutGeometry;
            frameViewModel.FrameGeometryBack.CutStrokeDash = cutStrokeDash;
        }

        /// <summary>
        /// Returns the grid layout for the marker's media. For non-ladder media the rotation flag
        /// goes straight to the calculator. For ladder media (ILadderMediaDimension or
        /// IWmLadderMediaDimension) the grid is always computed unrotated. Then, only when the
        /// result is double-sided and the marker is rotated, its back side is rotated in place by
        /// the rotate service using the Back-area components.
        /// </summary>
        private IMarkerGridDimension GetGridDimension(decimal sheetSizeMm,
            IList<IComponentSettings> componentSettingsList, IMarkerViewModel markerViewModel, bool markerRotatedViewModel)
        {
            var mediaDimension = markerViewModel.Media.MediaDimension;
            if (mediaDimension is not ILadderMediaDimension
                && mediaDimension is not IWmLadderMediaDimension)
            {
                return _markerComponentsPositionCalculator.CalculateMarkerGridDimension(sheetSizeMm,
                    componentSettingsList,
                    markerViewModel.GetComponentsModel(),
                    markerRotatedViewModel,
                    markerViewModel.SelectableMarkersList.AutoSize,
                    _resolution);
            }

            const bool DontRotated = false;
            var gridDimension = _markerComponentsPositionCalculator.CalculateMarkerGridDimension(
                sheetSizeMm,
                componentSettingsList,
                markerViewModel.GetComponentsModel(),
                DontRotated,
                markerViewModel.SelectableMarkersList.AutoSize,
                _resolution);

            if (gridDimension is not IDoubleSideMarkerGridDimension twoSidesMarker)
            {
                return gridDimension;
            }

            if (!markerRotatedViewModel)
            {
                return twoSidesMarker;
            }

            _advancedComponentsRotateService.Rotate(twoSidesMarker.BackSide, componentSettingsList, MarkerArea.Back);

            return twoSidesMarker;
        }

        /// <summary>
        /// Returns a comma-separated dash pattern for the cut line. None, Cut and any value not
        /// listed get an empty string. SolidLine and Perforate share the same pattern.
        /// </summary>
        private static string GetCutStrokeDash(CutOption cutOption)
        {
            return cutOption switch
            {
                CutOption.None => "",
                CutOption.DashedLine => "3,2",
                CutOption.SolidLine or CutOption.Perforate => "1,2,1,2,1,2,1,5",
                _ => ""
            };
        }

        /// <summary>
        /// A null MarkerViewModel gives an empty list rather than null, so the calculator and the
        /// OfType filter in PreRefresh always get a list.
        /// </summary>
        private static IList<IComponentSettings> GetComponentsSettings(IFrameComponentViewModel frameViewModel)
        {
            return frameViewModel.MarkerViewModel?.GetComponentsSettings() ??
                   new List<IComponentSettings>();
        }

        /// <summary>
        /// Sets the marker width in pixels. A non-zero frame width is converted from mm and
        /// truncated, for example 50.3 mm at 8 dots per mm gives 402. A zero width becomes the sum
        /// of the column widths plus the left margin counted on both sides, for example columns 100
        /// and 150 with a 2 mm margin give 250 + 32 = 282.
        /// </summary>
        private void CalculateFrameWidth(IFrameComponentViewModel markerModelEdited, IFrameSettings frameData, IList<int> columnDimensions)
        {
            var frameWidth = (int)(frameData.Width * _resolution.DotsPerMillimeter);
            if (frameWidth == 0)
            {
                frameWidth = columnDimensions.Sum(x => x)
                             + (int)(frameData.MarginLeftInMm * 2 * _resolution.DotsPerMillimeter);
            }
            markerModelEdited.MarkerViewModel.Width = frameWidth;
        }

        /// <summary>
        /// Adds two open, unfilled vertical strokes spanning the full sheet height, one at x = 0
        /// and one at the right edge.
        /// </summary>
        private static void WriteBorderFans(Size sheetSizeInPx, StreamGeometryContext context)
        {
            context.BeginFigure(new Point(0, 0), false, false);
            context.LineTo(new Point(0, sheetSizeInPx.Height), true, true);

            context.BeginFigure(new Point(sheetSizeInPx.Width, 0), false, false);
            context.LineTo(new Point(sheetSizeInPx.Width, sheetSizeInPx.Height), true, true);
        }

        /// <summary>
        /// Draws 12 px dashes with 12 px gaps down both side edges, stepping 24 px. For a height of
        /// 50 the dashes start at 0, 24 and 48, and the last one runs to 60.
        /// </summary>
        private static void WriteBordersPerforated(Size sheetSizeInPx, StreamGeometryContext context)
        {
            for (var i = 0; i < sheetSizeInPx.Height; i += 12 + 12)
            {
                context.BeginFigure(new Point(0, i), false, false);
                context.LineTo(new Point(0, i + 12), true, true);
                context.BeginFigure(new Point(sheetSizeInPx.Width, i), false, false);
                context.LineTo(new Point(sheetSizeInPx.Width, i + 12), true, true);
            }
        }

        /// <summary>
        /// The geometry is frozen and returned even when nothing is drawn, so callers always get a
        /// geometry object.
        /// </summary>
        private static StreamGeometry GetCutGeometry(Size sheetSizeInPx, CutOption cutOption, bool continousMedia)
        {
            var geometry = new StreamGeometry();
            using (var context = geometry.Open())
            {
                // The 'is A or B' pattern binds to cutOption only, so this is continousMedia &&
                // (DashedLine || SolidLine). The line sits 2 px inside the right edge so its stroke is
                // not clipped.
                if (continousMedia && cutOption is CutOption.DashedLine or CutOption.SolidLine)
                {
                    context.BeginFigure(new Point(sheetSizeInPx.Width - 2, 0), false, false);
                    context.LineTo(new Point(sheetSizeInPx.Width - 2, sheetSizeInPx.Height), true, true);
                }
            }
            geometry.Freeze();
            return geometry;
        }
    }
}
