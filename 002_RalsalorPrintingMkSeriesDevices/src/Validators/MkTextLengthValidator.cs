/*
 * Reports one text-too-long error when any visible text box, stretched by its horizontal font
 * scale, is wider than its cell. The cell is looked up by the text box settings' area, row and
 * column. A rotation that is not a multiple of 180 degrees compares that width with cell height
 * instead.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Linq;

namespace Ralsalor.Printing.MkSeriesDevices.Validators
{
	public class MkTextLengthValidator : MkValidatorBase
	{
		public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
		{
			var ret = new List<IValidationInfo>();
			var components = markerViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>();
			// One error is added for the first overflowing text box; the rest are not examined.
			var brokenComponent = components.FirstOrDefault(x => GetBrokenComponent(x, markerViewModel));

			if (brokenComponent != null)
			{
				ret.Add(MkValidationInfo.TextInCellTooLong);
			}
			return ret;
		}

		private static bool GetBrokenComponent(ITextBoxComponentViewModel textBoxComponent, IMarkerViewModel markerViewModel)
		{

			var textBoxSettings = textBoxComponent.Settings as ITextBoxSettings;

			var cellDimension = markerViewModel.CellsMatrix[textBoxSettings.Area][textBoxSettings.Row][textBoxSettings.Col];
		    // The scaled width is what gets measured; e.g. width 20 with FontScaleX 1.5 gives 30,
		    // which fails in a cell 25 wide.
		    var barcodeWidth = textBoxComponent.Width * textBoxComponent.FontScaleX;
			// At 90 or 270 degrees the scaled width is compared with cell height.
			if (textBoxComponent.RotateAngle % 180 != 0)
			{
				return !textBoxComponent.IsHidden && barcodeWidth > cellDimension.Height;
			}
			return !textBoxComponent.IsHidden && barcodeWidth > cellDimension.Width;
		}
	}
}
