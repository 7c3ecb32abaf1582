/*
 * A thin preview view model that exposes a marker controller's view and view model under a given
 * data template name and computes nothing itself.
 */
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using System;

namespace Ralsalor.Printing.EngravingDevices.ViewModel
{
    public class FalconMarkerPreviewViewModel : IMarkerPreviewViewModel
    {
        private readonly IMarkerController _markerController;
        private readonly string _dataTemplateName;

        public FalconMarkerPreviewViewModel(IMarkerController markerController, string dataTemplateName)
        {
            _markerController = markerController;
            _dataTemplateName = dataTemplateName;
        }

        public string DataTemplateName => _dataTemplateName;

        /// <summary>
        /// A new Lazy is created and read on each access, so this reads _markerController.View
        /// every time and caches nothing.
        /// </summary>
        public IMarkerView View => new Lazy<IMarkerView>(() => _markerController.View).Value;

        public IMarkerViewModel ViewModel => _markerController.ViewModel;
        
        /// <summary>
        /// Falls back to 0 when the controller has no view model.
        /// </summary>
        public int ViewModelWidth => ViewModel?.Width ?? 0;
    }
}
