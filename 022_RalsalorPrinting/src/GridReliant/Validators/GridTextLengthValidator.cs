/*
 * Reports at most one TextInCellTooLong error when a visible text box is wider than the room its
 * grid cell leaves. Validate scans the marker's text box view models. CheckTextTooLong finds the
 * cell through the settings' Area, Row and Col indices in CellsMatrix, then compares against the
 * inherited available width or height calculation.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public class GridTextLengthValidator : GridSizeValidatorBase
    {
        public GridTextLengthValidator(IResolution resolution)
            : base(resolution)
        {

        }

        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var validationInfos = new List<IValidationInfo>();
            // FirstOrDefault stops at the first overlong box, so several overflowing boxes still
            // give a single entry.
            if (markerViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>().FirstOrDefault(e => CheckTextTooLong(e, markerViewModel)) != null)
            { 
                validationInfos.Add(GridValidationInfo.TextInCellTooLong);
            }

            return validationInfos;
        }

        private bool CheckTextTooLong(ITextBoxComponentViewModel textBoxViewModel, IMarkerViewModel markerModel)
        {
            var settings = textBoxViewModel.Settings as ITextBoxSettings;
            var cellDimension = markerModel.CellsMatrix[settings.Area][settings.Row][settings.Col];
            var textWidth = ((decimal)textBoxViewModel.Width * textBoxViewModel.FontScaleX);
            // Angles divisible by 180 compare against the available width, and others, such as 90
            // or 270, against the available height. Example: Width 100 with FontScaleX 1.5 gives
            // 150, which overflows a cell with 120 available.
            return textBoxViewModel.RotateAngle % 180 == 0
                ? !textBoxViewModel.IsHidden && textWidth > (decimal)CalculateAvailableWidth(cellDimension, settings)
                : !textBoxViewModel.IsHidden && textWidth > (decimal)CalculateAvailableHeight(cellDimension, settings);
        }
    }
}
