/*
 * Declares validating a marker view model against a printer id and media, returning a list of
 * validation info entries.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.NavigatorPane.Service
{
    public interface IValidationService
    {
        IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId, IMedia media);
    }
}
