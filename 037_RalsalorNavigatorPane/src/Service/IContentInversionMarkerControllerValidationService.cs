/*
 * Declares a yes/no check of a marker controller against an inversion indicator and occurrence.
 */
using Ralsalor.Core.Controller;

namespace Ralsalor.NavigatorPane.Service
{
    public interface IContentInversionMarkerControllerValidationService
    {
        bool ValidateForIndicator(IMarkerController markerController, string indicator, int occurrence);
    }
}
