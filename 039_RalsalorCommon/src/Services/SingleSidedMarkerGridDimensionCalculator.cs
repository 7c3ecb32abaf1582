/*
 * Computes grid dimensions for frames that are not double-sided; IsSupported also rejects null
 * settings. Calculate takes the one IFrameSettings among the components, sizes rows from the
 * height and top margin, and sizes columns from the grid components with Area 0 and the marker
 * data. If the summed column width falls below the minimum auto width, the columns are computed
 * again against that minimum. The rows, the columns and the width in millimetres then go to the
 * base CalculateMarkerGridDimension.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
	public class SingleSidedMarkerGridDimensionCalculator : MarkerGridDimensionCalculatorBase, IMarkerGridDimensionCalculator
	{
		public SingleSidedMarkerGridDimensionCalculator(IMarkerGridSizesCalculator markerGridSizesCalculator)
			: base(markerGridSizesCalculator)
		{
		}

		public bool IsSupported(IFrameSettings settings)
			=> settings != null && settings is IDoubleSideFrameSettings == false;

		public IMarkerGridDimension Calculate(decimal height, IList<IComponentSettings> components, IList<ITextModelBase> markerData, bool rotateBackSide, decimal minAutoWidth, IResolution resolution)
		{
			var frameSettings = components.OfType<IFrameSettings>().Single();

			// Margins are removed from both sides before converting, and the cast truncates: 50 mm
			// with 2 mm margins at 8 dots/mm gives (50 - 4) * 8 = 368 dots.
			var minAutoWidthInDots = (int)((minAutoWidth - (2 * frameSettings.MarginLeftInMm)) * resolution.DotsPerMillimeter);

			var componentsHeight = height - (2 * frameSettings.MarginTopInMm);

			var componentSettings = components.OfType<IGridComponentSettings>().ToList();
			var gridComponentSettings = componentSettings.Where(x => x.Area == 0).ToList();

			var rowsSize = CalculateRowsSize(
				height,
				frameSettings.MarginTopInMm,
				frameSettings.Rows,
				resolution);

			var columnsSize = CalculateColumnsSize(
				gridComponentSettings,
				markerData,
				frameSettings.Width,
				frameSettings.MarginLeftInMm,
				frameSettings.Columns,
				resolution,
				frameSettings.Rows,
				componentsHeight);

			var totalCalculatedWidth = columnsSize.Sum();

			// Converts back to millimetres and adds both margins again: 368 dots at 8 dots/mm
			// gives 46 + 4 = 50 mm.
			var width = (decimal)totalCalculatedWidth / resolution.DotsPerMillimeter + (2 * frameSettings.MarginLeftInMm);

			if (minAutoWidthInDots > totalCalculatedWidth)
			{
				// The second pass passes minAutoWidth where the first passed frameSettings.Width;
				// width keeps its first-pass value.
				columnsSize = CalculateColumnsSize(
					gridComponentSettings,
					markerData,
					minAutoWidth,
					frameSettings.MarginLeftInMm,
					frameSettings.Columns,
					resolution,
					frameSettings.Rows,
					componentsHeight);
			}

			return CalculateMarkerGridDimension(rowsSize, columnsSize, gridComponentSettings, frameSettings, false, width, resolution);
		}

	}
}
