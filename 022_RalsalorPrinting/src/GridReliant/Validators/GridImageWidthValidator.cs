/*
 * Checks that no visible image is wider than the padded inner space of its grid cell, adding one
 * ImageWidthTooBig entry at the first image that is. Each image's cell comes from CellsMatrix by
 * area, row and column.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Linq;
using IImageSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IImageSettings;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public class GridImageWidthValidator : GridSizeValidatorBase
    {
        public GridImageWidthValidator(IResolution resolution) : base(resolution)
        {
        }

        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            List<IValidationInfo> result = new List<IValidationInfo>();


            if (markerViewModel.ComponentsViewModel.OfType<IImageComponentViewModel>().FirstOrDefault(vm => ImageWidthTooBig(vm, markerViewModel)) != null)
            {
                result.Add(GridValidationInfo.ImageWidthTooBig);
            }

            return result;
        }

        private bool ImageWidthTooBig(IImageComponentViewModel vm, IMarkerViewModel mvm)
        {
            var imageWidth = vm.Width;
            var settings = vm.Settings as IImageSettings;
            // This lookup runs even for hidden images, so they must still point at an existing
            // cell.
            var cellDimension = mvm.CellsMatrix[settings.Area][settings.Row][settings.Col];

            // At 90 or 270 degrees the image width lies along the cell's vertical axis, so it is
            // measured against the available height. At 0 or 180 degrees it is measured against
            // the available width.
            if (vm.RotateAngle % 180 != 0)
            {
                return (!vm.IsHidden && imageWidth > CalculateAvailableHeight(cellDimension, settings));
            }
            return (!vm.IsHidden && imageWidth > CalculateAvailableWidth(cellDimension, settings));
        }
    }
}
