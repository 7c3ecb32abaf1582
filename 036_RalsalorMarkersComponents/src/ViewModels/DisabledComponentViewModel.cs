/*
 * Presents a component as disabled, using an empty text model and a template named after the class
 * itself. It supports no metadata and builds on the grid base without the data source, text or
 * clipboard services that editable components receive.
 */
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Business.Service;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Markers.Components.ViewModels {
    public class DisabledComponentViewModel : GridComponentViewModel, IDisabledComponentViewModel {

        public DisabledComponentViewModel(IEventAggregator eventAggregator, 
            INavigatorManagementService navigatorManagementService, IAddRemoveMarkerService addRemoveMarkerService) :
            base(eventAggregator, navigatorManagementService, addRemoveMarkerService) {
            this.Model = new TextViewModel(null);
        }

        public override string DataTemplateName {
            get {
                // The template key is the class name itself.
                return nameof(DisabledComponentViewModel);
            }
        }

        public override bool IsMetadataSupported { get; } = false;
    }
}
