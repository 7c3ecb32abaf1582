/*
 * Limits marker font sizes on T800 and T1000 printers to a fixed set of four millimetre values,
 * whatever the media.
 */
using System.Collections.Generic;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.TSeriesDevices.Validators;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Validators
{
    /// <summary>
    /// Font sizes in millimetres accepted on the T800 and T1000.
    /// </summary>
    public class T1000FontSizeValidator : FontSizeValidatorBase, IMarkerValidator
    {
        /// <summary>
        /// Decimal equality ignores trailing zeros, so a size of 2.0m or 3.00m is found in this set
        /// as well.
        /// </summary>
        private readonly HashSet<decimal> _fontSizes = new HashSet<decimal> { 1.3m, 2m, 3m, 6m };

        protected override HashSet<decimal> SupportedFontSizes => _fontSizes;

        /// <summary>
        /// The media argument plays no part here; only the printer id decides.
        /// </summary>
        public override bool CanBeUsed(int printerId, IMedia media)
        {
            return printerId == PrintersCodes.T800 || printerId == PrintersCodes.T1000;
        }
    }
}
