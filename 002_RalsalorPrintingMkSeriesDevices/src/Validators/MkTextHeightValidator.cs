/*
 * Reports one font-size error when any visible text box is taller than the cell it is placed in.
 * The cell comes from the text box settings' area, row and column in the marker's cell matrix. The
 * error is tied to font size because the text box height is what gets measured.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Linq;

namespace Ralsalor.Printing.MkSeriesDevices.Validators
{
	public class MkTextHeightValidator : MkValidatorBase
	{
		public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
		{
			var ret = new List<IValidationInfo>();
			var components = markerViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>();
			// Only the first text box that overflows matters, so at most one error is returned.
			var brokenComponent = components.FirstOrDefault(x => GetBrokenComponent(x, markerViewModel));

			if (brokenComponent != null)
			{
				ret.Add(MkValidationInfo.FontSizeTooBig);
			}
			return ret;
		}

		private static bool GetBrokenComponent(ITextBoxComponentViewModel textBoxComponent, IMarkerViewModel markerViewModel)
		{
			var textBoxSettings = textBoxComponent.Settings as ITextBoxSettings;

			var cellDimension = markerViewModel.CellsMatrix[textBoxSettings.Area][textBoxSettings.Row][textBoxSettings.Col];
		    // The local named barcodeHeight holds the text box height.
		    var barcodeHeight = textBoxComponent.Height;
            // At 90 or 270 degrees the height runs along the cell width and is compared with it;
            // otherwise it is compared with cell height.
            if (textBoxComponent.RotateAngle % 180 != 0)
			{
				return !textBoxComponent.IsHidden && barcodeHeight > cellDimension.Width;
			}
			return !textBoxComponent.IsHidden && barcodeHeight > cellDimension.Height;
		}

	}
}
