/*
 * Runs each visible barcode's content through the barcode content service and turns the first
 * failure into one validation entry. Select and FirstOrDefault are lazy, so GetContentFor is
 * called only for barcodes up to and including the first one that fails. A failure that carries a
 * GS1 application identifier is reported as a length or content problem for that identifier. Any
 * other failure becomes the generic unsupported-character entry.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models.Barcodes;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.GridReliant.Services;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public class GridBarcodeTextValidator : GridValidatorBase
    {
        private readonly IBarcodeContentService _barcodeContentService;
        public GridBarcodeTextValidator(IBarcodeContentService barcodeContentService)
        {
            _barcodeContentService = barcodeContentService;
        }

        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();
            var validationResult = markerViewModel.ComponentsViewModel
                .OfType<IBarcodeViewModel>()
                .Select(GetValidationResultFor)
                .FirstOrDefault(r => !r.Success);

            if (validationResult != null)
            {
                var gs1Result = validationResult as IGs1BarcodeValidationResult;
                // Length faults are checked before content faults, and both need a non-empty
                // identifier. A GS1 result with no identifier, or with another error type, falls
                // through to the generic entry.
                if (gs1Result != null && InvalidApplicationIdentifierLengthFound(gs1Result))
                {
                    result.Add(GridValidationInfo.UnsupportedApplicationIdentifierLength(gs1Result.ApplicationIdentifier));
                }
                else if (gs1Result != null && InvalidApplicationIdentifierFound(gs1Result))
                {
                    result.Add(GridValidationInfo.UnsupportedApplicationIdentifierContent(gs1Result.ApplicationIdentifier));
                }
                else
                {
                    result.Add(GridValidationInfo.UnsupportedBarcodeCharacter);
                }
            }

            return result;
        }

        private IBarcodeValidationResult GetValidationResultFor(IBarcodeViewModel vm)
        {
            if (vm.IsHidden)
            {
                // skip validation for hidden component
                return new BarcodeValidationResult(success: true);
            }
            var barcodeSettings = (IBarcodeSettings)vm.Settings;

            // The service returns a pair. Only its first item, the validation result, is used; the
            // second item is discarded.
            var resultContentPair = _barcodeContentService.GetContentFor(vm, barcodeSettings);
            return resultContentPair.Item1;
        }

        /// <summary>
        /// True only for a content fault tied to a named identifier. A null or empty identifier
        /// gives false even with that error type.
        /// </summary>
        private static bool InvalidApplicationIdentifierFound(IGs1BarcodeValidationResult result)
        {
            return (!string.IsNullOrEmpty(result.ApplicationIdentifier) &&
                    result.ErrorType == BarcodeErrorType.ContentFault);
        }

        private static bool InvalidApplicationIdentifierLengthFound(IGs1BarcodeValidationResult result)
        {
            return (!string.IsNullOrEmpty(result.ApplicationIdentifier) &&
                    result.ErrorType == BarcodeErrorType.Length);
        }
    }
}
