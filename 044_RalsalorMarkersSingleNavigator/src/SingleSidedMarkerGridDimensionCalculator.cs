/*
 * Computes pixel row and column sizes for a single-sided marker grid and wraps them in a grid
 * dimension. Rows come from the height and top margin, and columns come from the front-area grid
 * components and the frame width. When the columns add up to less than the minimum auto width,
 * they are recomputed against that minimum.
 */
namespace Ralsalor.Markers.Single.Navigator
{
    using Ralsalor.Core.Models;
    using Ralsalor.Markers.Navigator;
    using System.Collections.Generic;
    using System.Linq;
    using Ralsalor.Core.MarkerComponents;

    public class SingleSidedMarkerGridDimensionCalculator : MarkerGridDimensionCalculatorBase, IMarkerGridDimensionCalculator
    {
        public SingleSidedMarkerGridDimensionCalculator(IMarkerGridSizesCalculator markerGridSizesCalculator)
            : base(markerGridSizesCalculator)
        {
        }

        public bool IsSupported(IFrameSettings settings)
        {
            return settings != null && !(settings is IDoubleSideFrameSettings);
        }

        public IMarkerGridDimension Calculate(decimal height, IList<IComponentSettings> components, IList<TextModel> markerData, bool rotateBackSide, decimal minAutoWidth, IResolution resolution)
        {
            // Single throws unless exactly one frame settings entry is among the components.
            IFrameSettings frameSettings = components.OfType<IFrameSettings>().Single();

            // Both side margins are removed before converting to pixels, and the int cast
            // truncates; e.g. 50 mm with 2 mm margins at 10 dots/mm gives 460.
            int minAutoWidthInPixels = (int)((minAutoWidth - 2 * frameSettings.MarginLeftInMm) * resolution.DotsPerMillimeter);

            List<IGridComponentSettings> gridComponents = components.OfType<IGridComponentSettings>().ToList().Where(x => x.Area == MarkerArea.Front).ToList();

            IList<int> rows = CalculateRowsSize(
                height,
                frameSettings.MarginTopInMm,
                frameSettings.Rows,
                resolution);

            IList<int> columns = CalculateColumnsSize(
                gridComponents,
                markerData,
                frameSettings.Width,
                frameSettings.MarginLeftInMm,
                frameSettings.Columns,
                resolution);

            int generatedWidthInPixels = columns.Sum();
            // Taken from the first-pass columns, converting pixels back to millimetres and adding
            // both side margins.
            decimal generatedWidth = (generatedWidthInPixels / resolution.DotsPerMillimeter) + 2 * frameSettings.MarginLeftInMm;
            // Only grids narrower than the minimum are recomputed; wider ones keep their
            // frame-width columns.
            if (minAutoWidthInPixels > generatedWidthInPixels)
            {
                columns = CalculateColumnsSize(
                    gridComponents,
                    markerData,
                    minAutoWidth,
                    frameSettings.MarginLeftInMm,
                    frameSettings.Columns,
                    resolution);
            }

            return CalculateMarkerGridDimension(rows, columns, gridComponents, frameSettings, false, generatedWidth, resolution);
        }
    }
}
