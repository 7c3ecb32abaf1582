/*
 * Checks that no visible text box is taller than the padded inner space of its grid cell, and
 * reports the first offender as one FontSizeTooBig entry. The cell is found in CellsMatrix by the
 * settings' area, row and column, and the padded size comes from the base class.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Linq;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.Printing.GridReliant.Validators
{
    /// <summary>
    /// Validation of text frame and font size
    /// </summary>
    public class GridTextHeightValidator : GridSizeValidatorBase
    {
        public GridTextHeightValidator(IResolution resolution) : base(resolution)
        {
        }

        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();

            if (markerViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>().FirstOrDefault(vm => TooBigHeight(vm, markerViewModel)) != null)
            {
                result.Add(GridValidationInfo.FontSizeTooBig);
            }

            return result;
        }

        private bool TooBigHeight(ITextBoxComponentViewModel vm, IMarkerViewModel mvm)
        {
            var setting = vm.Settings as ITextBoxSettings;
            // This lookup runs before the hidden check, so hidden text boxes also need valid
            // indexes.
            var cellDimension = mvm.CellsMatrix[setting.Area][setting.Row][setting.Col];

            var height = vm.Height;

            // For a rotation that is not a multiple of 180, such as 90, the text box height runs
            // across the cell, so it is compared with the available width.
            if (vm.RotateAngle % 180 != 0)
            {
                return (!vm.IsHidden && height > CalculateAvailableWidth(cellDimension, setting));
            }
            return (!vm.IsHidden && height > CalculateAvailableHeight(cellDimension, setting));
        }
    }
}
