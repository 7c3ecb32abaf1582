/*
 * Handles the text changes reported by a document-structure-changed argument, given the text
 * model, a marker view model and an editable grid component.
 */
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Business.Service
{
    public interface ITextChangedService
    {
        void HandleTextChanges(ITextViewModel model, IMarkerViewModel markerViewModel,
            IEditableGridComponentViewModel componentViewModel, DocumentStructureChangedArgs e);
    }
}
