/*
 * Runs every injected marker validator that accepts the given printer and media, and joins their
 * validation results into one list. Results keep the order of the validator array. With no usable
 * validator, the list is empty.
 */
using System.Collections.Generic;
using System.Linq;

using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;


namespace Ralsalor.NavigatorPane.Service
{
    public class ValidationService : IValidationService
    {
        #region Fields

        private readonly IMarkerValidator[] _markerValidators;

        #endregion Fields


        public ValidationService(IMarkerValidator[] markerValidators)
        {
            _markerValidators = markerValidators;
        }


        #region IValidationService Implementation

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId, IMedia media)
        {
            return _markerValidators.
                Where(e => e.CanBeUsed(printerId, media)).
                SelectMany(e => e.Validate(markerViewModel, printerId)).
                ToList();
        }

        #endregion IValidationService Implementation
    }
}
