/*
 * Reports one barcode-width error when any visible barcode is wider than the cell it sits in. The
 * cell comes from the marker's cell matrix via the barcode settings' area, row and column.
 * Rotation by a non-multiple of 180 degrees lays the width along the cell's height.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Linq;

namespace Ralsalor.Printing.MkSeriesDevices.Validators
{
	public class MkBarcodeWidthValidator : MkValidatorBase
	{
		public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
		{
			var ret = new List<IValidationInfo>();
			var components = markerViewModel.ComponentsViewModel.OfType<IBarcodeViewModel>();
			// Only the first overflowing barcode is needed; one error covers all of them.
			var brokenComponent = components.FirstOrDefault(x => GetBrokenComponent(x, markerViewModel));

			if (brokenComponent != null)
			{
				ret.Add(MkValidationInfo.BarcodeWidthTooBig);
			}
			return ret;
		}

		private static bool GetBrokenComponent(IBarcodeViewModel barcodeComponent, IMarkerViewModel markerViewModel)
		{
			var barcodeWidth = barcodeComponent.Width;
			var barcodeSettings = barcodeComponent.Settings as IBarcodeSettings;

			var cellDimension = markerViewModel.CellsMatrix[barcodeSettings.Area][barcodeSettings.Row][barcodeSettings.Col];
			// At 90 or 270 degrees the width is compared with cell height, otherwise with cell
			// width; e.g. width 40 in a 30 by 50 cell fails unrotated but passes at 90 degrees.
			if (barcodeComponent.RotateAngle % 180 != 0)
			{
				return !barcodeComponent.IsHidden && barcodeWidth > cellDimension.Height;
			}
			return !barcodeComponent.IsHidden && barcodeWidth > cellDimension.Width;
		}
	}
}
