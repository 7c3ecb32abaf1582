/*
 * Reports one barcode-height error when any visible barcode in the marker is taller than the cell
 * its settings point to. Each barcode's cell is found by area, row and column in the marker's cell
 * matrix. A rotation that is not a multiple of 180 degrees turns the barcode's height along the
 * cell's width.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Widgets;
using System.Linq;

namespace Ralsalor.Printing.MkSeriesDevices.Validators
{
	public class MkBarcodeHeightValidator : MkValidatorBase
	{
		public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
		{
			var ret = new List<IValidationInfo>();
			var components = markerViewModel.ComponentsViewModel.OfType<IBarcodeViewModel>();
			// FirstOrDefault stops at the first failing barcode, so at most one entry is returned
			// however many barcodes overflow, and an empty list means none do.
			var brokenComponent = components.FirstOrDefault(x => GetBrokenComponent(x, markerViewModel));

			if (brokenComponent != null)
			{
				ret.Add(MkValidationInfo.BarcodeHeightTooBig);
			}
			return ret;
		}

		private static bool GetBrokenComponent(IBarcodeViewModel barcodeComponent, IMarkerViewModel markerViewModel)
		{
			var barcodeHeight = barcodeComponent.Height;
			var barcodeSettings = barcodeComponent.Settings as IBarcodeSettings;

			var cellDimension = markerViewModel.CellsMatrix[barcodeSettings.Area][barcodeSettings.Row][barcodeSettings.Col];
			// At 90 or 270 degrees the remainder is nonzero and height is compared with cell
			// width; at 0 or 180 it is compared with cell height. Hidden barcodes never fail.
			if (barcodeComponent.RotateAngle % 180 != 0)
			{
				return !barcodeComponent.IsHidden && barcodeHeight > cellDimension.Width;
			}
			return !barcodeComponent.IsHidden && barcodeHeight > cellDimension.Height;
		}
	}
}
