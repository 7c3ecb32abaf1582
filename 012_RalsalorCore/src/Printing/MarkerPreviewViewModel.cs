/*
 * Exposes a marker controller's view and view model for preview, along with the data template name
 * reported through IDataTemplateNameProvider.
 */
using Ralsalor.Core.Controller;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.Core.Printing
{
    public class MarkerPreviewViewModel : IMarkerPreviewViewModel, IDataTemplateNameProvider
    {

        private readonly IMarkerController _markerController;

        public MarkerPreviewViewModel(IMarkerController markerController, string dataTemplateName)
        {
            _markerController = markerController;

            DataTemplateName = dataTemplateName;
        }

        /// <summary>
        /// A null controller is tolerated: View and ViewModel return null, and ViewModelWidth then
        /// falls back to 0.
        /// </summary>
        public IMarkerView View => _markerController?.View;

        public IMarkerViewModel ViewModel => _markerController?.ViewModel;

        public virtual int ViewModelWidth => ViewModel?.Width ?? 0;

        public string DataTemplateName { get; }
    }
}
