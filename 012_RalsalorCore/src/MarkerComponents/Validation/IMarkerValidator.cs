/*
 * Checks whether a printer can use a given media, and validates a marker view model for a printer,
 * returning a list of validation infos.
 */
using Ralsalor.Common.Models;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;

namespace Ralsalor.Core.MarkerComponents.Validation
{
    public interface IMarkerValidator
    {
        bool CanBeUsed(int printerId, IMedia media);
        IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId);
    }
}
