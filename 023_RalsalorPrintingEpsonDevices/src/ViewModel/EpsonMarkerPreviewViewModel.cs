using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.ViewModels;
using System;
using Ralsalor.Core.Views;

namespace Ralsalor.Printing.EpsonDevices.ViewModel
{
    /// <summary>
    /// Supports marker controllers with preview
    /// </summary>
    public class EpsonMarkerPreviewViewModel : IMarkerPreviewViewModel
    {
        /// <summary>
        /// Marker controller
        /// </summary>
        private readonly IMarkerController _markerController;

        /// <summary>
        /// Initializes a new instance of the <see cref="EpsonMarkerPreviewViewModel"/> class.
        /// </summary>
        /// <param name="markerController">Wrapped marker controller</param>
        /// <param name="dataTemplateName">Name of view template name</param>
        public EpsonMarkerPreviewViewModel(IMarkerController markerController, string dataTemplateName)
        {
            // The controller is kept and queried on every access, so View and ViewModel always
            // reflect its current state rather than a snapshot taken here.
            _markerController = markerController;
            // Stored as given; a null or unknown name is not checked here.
            DataTemplateName = dataTemplateName;
        }

        /// <summary>
        /// Gets name of view template name
        /// </summary>
        public string DataTemplateName { get; }

        #region IMarkerPreviewViewModel members

        /// <summary>
        /// Gets view
        /// </summary>
        public IMarkerView View => new Lazy<IMarkerView>(() => _markerController.View).Value;

        /// <summary>
        /// Gets view model
        /// </summary>
        public IMarkerViewModel ViewModel => _markerController.ViewModel;

        /// <summary>
        /// Gets view model width
        /// </summary>
        public int ViewModelWidth => ViewModel?.Width ?? 0;
        #endregion
    }
}
