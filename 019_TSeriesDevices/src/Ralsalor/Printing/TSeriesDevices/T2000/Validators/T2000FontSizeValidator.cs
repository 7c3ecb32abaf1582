/*
 * Restricts T2000 markers to a fixed set of font sizes by handing that set to the base validator
 * through SupportedFontSizes. CanBeUsed limits the validator to the T2000 printer ID, whatever the
 * media is.
 */
using System.Collections.Generic;
using Ralsalor.Domain.Entities.AppSettings;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Printing.TSeriesDevices.Validators;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Validators
{
    public class T2000FontSizeValidator : FontSizeValidatorBase, IMarkerValidator
    {
        private readonly HashSet<decimal> _fontSizes;

        protected override HashSet<decimal> SupportedFontSizes => _fontSizes;

        public T2000FontSizeValidator()
        {
            // Built once per instance; any size outside these six decimal values counts as
            // unsupported.
            _fontSizes = new HashSet<decimal>
            {
                1.3m, 2m, 2.6m, 3m, 4m, 6m
            };
        }

        public override bool CanBeUsed(int printerId, IMedia media)
        {
            return printerId == PrintersCodes.T2000;
        }
    }
}
