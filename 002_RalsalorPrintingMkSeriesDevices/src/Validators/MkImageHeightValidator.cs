/*
 * Reports one image-height error when any visible image component is taller than its cell allows.
 * The cell is picked from the marker's cell matrix by the image settings' area, row and column. A
 * rotation that is not a multiple of 180 degrees compares height with cell width.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Linq;

namespace Ralsalor.Printing.MkSeriesDevices.Validators
{
	public class MkImageHeightValidator : MkValidatorBase
	{
		public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
		{
			var ret = new List<IValidationInfo>();
			var components = markerViewModel.ComponentsViewModel.OfType<IImageComponentViewModel>();
			// At most one error is added, on the first image that overflows.
			var brokenComponent = components.FirstOrDefault(x => GetBrokenComponent(x, markerViewModel));

			if (brokenComponent != null)
			{
				ret.Add(MkValidationInfo.ImageHeightTooBig);
			}
			return ret;
		}

		private static bool GetBrokenComponent(IImageComponentViewModel imageComponent, IMarkerViewModel markerViewModel)
		{
			var height = imageComponent.Height;
			var settings = imageComponent.Settings as IImageSettings;

			var cellDimension = markerViewModel.CellsMatrix[settings.Area][settings.Row][settings.Col];
			// Hidden images never fail. At 90 or 270 degrees the image height lies along the cell
			// width.
			if (imageComponent.RotateAngle % 180 != 0)
			{
				return !imageComponent.IsHidden && height > cellDimension.Width;
			}
			return !imageComponent.IsHidden && height > cellDimension.Height;
		}
	}
}
