/*
 * Creates a marker view model from a marker, document template, medium and marker list. It also
 * applies a template to an existing view model and creates component view models from component
 * settings.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.Core.Factories
{
    public interface IMarkerViewModelFactory
    {
        IMarkerViewModel CreateFor(IMarker marker, string documentTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings);
        void ApplyTemplate(IMarker marker, string markerTemplate, IMarkerViewModel markerViewModel);
        IComponentViewModel CreateComponentViewModelFor(IComponentSettings settings, IMarker marker, IMarkerViewModel markerViewModel, bool updateFrame);
    }
}
