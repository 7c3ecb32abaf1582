/*
 * Base for grid printer marker validators. Subclasses implement Validate, while CanBeUsed by
 * default admits a validator whenever PrintersCodes reports the printer id as grid reliant,
 * without looking at the media.
 */
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public abstract class GridValidatorBase : IMarkerValidator
    {
        public abstract System.Collections.Generic.IList<Ralsalor.Core.MarkerComponents.IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId);

        public virtual bool CanBeUsed(int printerId, IMedia media)
        {
            return PrintersCodes.IsGridReliantPrinter(printerId);
        }
    }
}
